/*
 * Builds the free builder claim; setting Time adds it as a string parameter, and Factory creates
 * the call.
 */
using Newtonsoft.Json;
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.Assets.Zaltanix.Zombies.Calls.Sales
{
    /// <summary>
    /// Claims the free builder offer for the player.
    /// </summary>
    public class CallClaimFreeBuilder : CallBase
    {
        [JsonIgnore]
        public int Time
        {
            set { AddParameter("Time", value.ToString()); }
        }

        public CallClaimFreeBuilder()
        {
            command = "claimFreeBuilder";
        }

        /// <summary>
        /// Empty subclass: all creation logic comes from CallCreator.
        /// </summary>
        public class Factory : CallCreator<CallClaimFreeBuilder> { }
    }
}
