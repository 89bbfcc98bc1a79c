using System.Collections.Generic;
using Newtonsoft.Json;
using zaltanix.coreserver.calls;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.Enemies;
using Zenject;

namespace Zaltanix.Zombies.Calls.Enemies
{
    /// <summary>
    /// Asks the server for a fresh list of enemies (the tutorial's when ForTutorial is set, at the
    /// level of its Progress); the answer replaces the local player's enemies.
    /// </summary>
    public class CallRefreshEnemies : CallBase
    {
        [Inject(Id = "localplayer")]
        private GameDynamicModel _gameDynamicModel;

        public Dictionary<string, EnemyDynamicModel> enemies;

        [JsonIgnore]
        public bool ForTutorial
        {
            set { AddParameter("ForTutorial", value.ToString()); }
        }

        [JsonIgnore]
        public Progress Progress
        {
            set { AddParameter("Progress", value.Level.ToString()); }
        }

        public CallRefreshEnemies()
        {
            command = "/EnemyService/Refresh";
        }

        protected override void OnTerminatedOk()
        {
            if (enemies != null)
            {
                _gameDynamicModel.enemies = enemies;
            }
        }
    }
}
