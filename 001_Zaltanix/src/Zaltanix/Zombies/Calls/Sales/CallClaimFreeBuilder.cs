using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.Assets.Zaltanix.Zombies.Calls.Sales
{
    /// <summary>
    /// Claims the free builder offer for the player.
    /// </summary>
    public class CallClaimFreeBuilder : CallBase
    {
        public CallClaimFreeBuilder()
        {
            command = "claimFreeBuilder";
        }

        public class Factory : Factory<CallClaimFreeBuilder> { }
    }
}
