using zaltanix.coreserver.calls;

namespace Zaltanix.Zombies.Calls.Tutorial
{
    /// <summary>
    /// Tells the server the tutorial is finished.
    /// </summary>
    public class CallCompleteTutorial : CallBase
    {
        public CallCompleteTutorial()
        {
            command = "/TutorialService/Complete";
        }

        public class Factory : CallCreator<CallCompleteTutorial> { }
    }
}
