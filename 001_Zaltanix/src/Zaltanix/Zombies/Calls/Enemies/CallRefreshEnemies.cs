using Newtonsoft.Json;
using zaltanix.coreserver.calls;

namespace Zaltanix.Zombies.Calls.Enemies
{
    /// <summary>
    /// Asks the server for a fresh list of enemies (the tutorial's when ForTutorial is set).
    /// </summary>
    public class CallRefreshEnemies : CallBase
    {
        [JsonIgnore]
        public bool ForTutorial
        {
            set { AddParameter("ForTutorial", value.ToString()); }
        }

        public CallRefreshEnemies()
        {
            command = "/EnemyService/Refresh";
        }
    }
}
