/*
 * Builds the LevelUp request; each property setter adds a named parameter instead of storing a
 * value.
 */
using Newtonsoft.Json;
using zaltanix.coreserver.calls;

namespace Zaltanix.Zombies.Calls.CharacterService.Calls
{
    /// <summary>
    /// Levels a character up on the server.
    /// </summary>
    public class CallLevelUp : CallBase
    {
        [JsonIgnore]
        public string Id
        {
            set { AddParameter("Id", value); }
        }

        /// <summary>
        /// The int is sent as its string form, e.g. 120 becomes "120".
        /// </summary>
        [JsonIgnore]
        public int Time
        {
            set { AddParameter("Time", value.ToString()); }
        }

        public CallLevelUp()
        {
            command = "/CharacterService/LevelUp";
        }
    }
}
