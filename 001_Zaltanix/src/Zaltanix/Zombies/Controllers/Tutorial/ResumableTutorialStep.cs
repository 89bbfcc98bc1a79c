using HutongGames.PlayMaker;

namespace Zaltanix.Zombies.Controllers.Tutorial
{
    /// <summary>
    /// A tutorial step that a restarted game may go back to: it answers whether its step is still
    /// to be done. In the FSM it finishes at once.
    /// </summary>
    public abstract class ResumableTutorialStep : FsmStateAction
    {
        public abstract bool ShouldResume();

        public override void OnEnter()
        {
            Finish();
        }
    }
}
