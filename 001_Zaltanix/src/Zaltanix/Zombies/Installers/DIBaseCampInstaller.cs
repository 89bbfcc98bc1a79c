using zaltanix.buildings;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Controllers.Resources;
using Zaltanix.Zombies.Controllers.Rooms.Connections;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Warehouses;
using Zenject;

namespace Zaltanix.Zombies.Installers
{
    /// <summary>
    /// Binds, in a scene that shows the base camp, the player's buildings, rooms and improvements, the room system, and the
    /// scene's resources controller and connection pools.
    /// </summary>
    public class DIBaseCampInstaller : MonoInstaller
    {
        public ResourcesController resourcesController;
        public ConnectionController connectionController;
        public OpenConnectionController openConnectionController;
        public DoorConnectionController doorConnectionController;
        public WallConnectionController wallConnectionController;
        public StairsConnectionController stairsConnectionController;

        public override void InstallBindings()
        {
            Container.BindFactory<RoomStaticModel, RoomDynamicModel, RoomModel, RoomModel.Factory>();
            Container.Bind<IWarehouse<Building>>().To<BuildingsWarehouse>().AsSingle();
            Container.Bind<IWarehouse<RoomImprovement>>().To<RoomImprovementsWarehouse>().AsSingle();
            Container.Bind<IWarehouse<RoomModel>>().To<RoomsWarehouse>().AsSingle();
            Container.Bind<RoomSystem>().AsSingle();
            Container.Bind<Zaltanix.Core.Game.Base.Systems.QuestsSystem>().AsSingle().NonLazy();
            Container.Bind<ResourcesController>().FromInstance(resourcesController);
            Container.Bind<ConnectionController>().FromInstance(connectionController);
            Container.Bind<OpenConnectionController>().FromInstance(openConnectionController);
            Container.Bind<DoorConnectionController>().FromInstance(doorConnectionController);
            Container.Bind<WallConnectionController>().FromInstance(wallConnectionController);
            Container.Bind<StairsConnectionController>().FromInstance(stairsConnectionController);
        }
    }
}
