using zaltanix.taskmanager;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Game;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Enemies;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Systems;
using Zenject;

namespace Zaltanix.Zombies.Tasks
{
    /// <summary>
    /// The battle scene's last enter task: the opponent's camp (the battle's opponent state; else
    /// the one the server gave for the enemy the search found; an empty one without either) is
    /// built on the enemy's side, its rooms take their cells and fill the scene's rooms warehouse,
    /// it is shown and takes taps, and the squad is to be deployed.
    /// </summary>
    public class TaskShowRivalCamp : Task
    {
        public BaseCampStaticModel template = new BaseCampStaticModel { id = "basecamp", width = 12, height = 6, ground_level = 3 };

        [Inject] private BaseCampController _baseCampController;
        [Inject] private RivalCampSystem _camps;
        [Inject] private IWarehouse<RoomModel> _rooms;
        [Inject(Optional = true)] private Battle _battle;
        [Inject] private DiContainer _container;
        [Inject(Optional = true)] private EnemySystem _enemies;

        protected override void DoStart()
        {
            string id = _battle != null ? _battle.opponentId : "rival";
            BaseCamp camp;
            if (_battle != null && _battle.opponent == null && _enemies != null)
            {
                _enemies.Initialize();
                EnemyDynamicModel enemy = _enemies.FindEnemy(id).Data;
                camp = _camps.Build(id, template, enemy.buildings, enemy.rooms, enemy.roomImprovements, enemy.characters, new Faction { Id = "enemy" });
            }
            else
            {
                GameDynamicModel opponent = _battle != null && _battle.opponent != null ? _battle.opponent : _container.Resolve<GameDynamicModel>();
                camp = _camps.Build(id, template, opponent, new Faction { Id = "enemy" });
            }
            foreach (RoomModel room in camp)
            {
                _rooms.Register(room.Id, room);
            }
            foreach (RoomModel room in new System.Collections.Generic.List<RoomModel>(camp))
            {
                _baseCampController.PlaceRoom(camp, room, room.X, room.Y, false);
            }
            _baseCampController.Show(camp);
            _baseCampController.View.UnlockNavigation();
            _baseCampController.View.statesController.ChangeState("Deploy");
            Complete();
        }
    }
}
