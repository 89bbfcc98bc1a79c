using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.Obstacles;
using Zaltanix.Zombies.Controllers.Pathfinder;
using Zaltanix.Zombies.Controllers.Projectiles;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Controllers.Rooms.Sectors;
using Zaltanix.Zombies.Controllers.Squads;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Squads;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Warehouses;
using Zenject;

namespace Zaltanix.Zombies.Installers
{
    /// <summary>
    /// Binds, in the battle scene, the opponent's side: its camp's builder and its rooms (in place
    /// of the player's), the player's squads, the pool of the two deploy areas, the world widgets
    /// (the plunder bar over a room) and the battle's effects; and the battle, camp, rooms and
    /// characters' controllers when the scene's other installers do not bind them (left null here).
    /// </summary>
    public class DIBattleInstaller : MonoInstaller
    {
        public ObjectPool deployAreasPool;
        public PoolByType uiWidgets;
        public PoolByType battleFx;
        public BattleController battleController;
        public BaseCampController baseCampController;
        public RoomController roomController;
        public SectorController sectorController;
        public DoorObstaclesController doorObstaclesController;
        public RoomImprovementsController roomImprovementsController;
        public CharactersController charactersController;
        public SquadController squadController;
        public PathfinderController pathfinderController;
        public ProjectilesController projectilesController;

        public override void InstallBindings()
        {
            Container.Bind<RivalCampSystem>().AsSingle();
            Container.Rebind<IWarehouse<RoomModel>>().To<RivalWarehouse<RoomModel>>().AsSingle();
            Container.Bind<IWarehouse<Squad>>().To<SquadsWarehouse>().AsSingle();
            Container.Bind<ObjectPool>().WithId("deployAreasPool").FromInstance(deployAreasPool);
            Container.Bind<PoolByType>().WithId("ui_widgets").FromInstance(uiWidgets);
            Container.Bind<PoolByType>().WithId("battle_fx").FromInstance(battleFx);
            if (battleController != null)
            {
                Container.Bind<BattleController>().FromInstance(battleController);
            }
            if (baseCampController != null)
            {
                Container.Bind<BaseCampController>().FromInstance(baseCampController);
            }
            if (roomController != null)
            {
                Container.Bind<RoomController>().FromInstance(roomController);
                Container.Bind<SectorController>().FromInstance(sectorController);
                Container.Bind<DoorObstaclesController>().FromInstance(doorObstaclesController);
                Container.Bind<RoomImprovementsController>().FromInstance(roomImprovementsController);
                Container.Bind<FactionsSystem>().AsSingle();
            }
            if (charactersController != null)
            {
                Container.Bind<CharactersController>().FromInstance(charactersController);
                Container.Bind<SquadController>().FromInstance(squadController);
                Container.Bind<PathfinderController>().FromInstance(pathfinderController);
                Container.Bind<ProjectilesController>().FromInstance(projectilesController);
            }
        }
    }
}
