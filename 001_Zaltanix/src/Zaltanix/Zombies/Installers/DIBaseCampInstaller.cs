/*
 * Registers the base camp scene's services with the Zenject container in one pass of
 * InstallBindings. Stores and systems are bound AsSingle, so the container builds one of each when
 * first asked. The controllers, pools, camera and UI are the objects assigned to this component's
 * fields in the scene, handed over as they are. Several bindings carry ids, and an injection must
 * name the same id to receive them.
 */
using zaltanix.buildings;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Controllers.Obstacles;
using Zaltanix.Zombies.Controllers.Resources;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Controllers.Rooms.Sectors;
using Zaltanix.Zombies.Controllers.Rooms.Connections;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.UI;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Warehouses;
using Zenject;

namespace Zaltanix.Zombies.Installers
{
    /// <summary>
    /// Binds, in a scene that shows the base camp, the player's side, buildings, rooms and improvements, the scene's camps, the room system, and the
    /// scene's resources controller, connection pools, building info pool, one-shot effects, audio, main camera and scene UI;
    /// and the camp's controller, rooms, improvements, cells, doors, builder and room info overlay, and the scene's battle controller when the scene has it here.
    /// </summary>
    public class DIBaseCampInstaller : MonoInstaller
    {
        /// <summary>
        /// Each field is set on this component in the scene. InstallBindings binds whatever object
        /// the field holds, so putting a different object here changes what every injecting class
        /// receives.
        /// </summary>
        public ResourcesController resourcesController;
        public ConnectionController connectionController;
        public OpenConnectionController openConnectionController;
        public DoorConnectionController doorConnectionController;
        public WallConnectionController wallConnectionController;
        public StairsConnectionController stairsConnectionController;
        public RoomBuildingInfoController roomBuildingInfoController;
        public PoolByType roomBuildingAssetPool;
        public OneShotFXSystem oneShotFXSystem;
        public AudioSystem audioSystem;
        public CameraBoxedZoom mainCamera;
        public UIController uiController;
        public BaseCampController baseCampController;
        public BattleController battleController;
        public RoomController roomController;
        public RoomImprovementsController roomImprovementsController;
        public SectorController sectorController;
        public DoorObstaclesController doorObstaclesController;
        public RoomBuilderController roomBuilderController;
        public RoomInfoOverlayController roomInfoOverlayController;
        public PoolByType greenOverlayPool;
        public PoolByType redOverlayPool;
        public RoomGadgetsSectorController roomGadgetsSectorController;
        public RoomImprovementsBuildController roomImprovementsBuildController;
        public RoomImprovementsEditorController roomImprovementsEditorController;

        public override void InstallBindings()
        {
            // SquadController asks for this Faction by the id "player", optionally, and compares
            // characters' factions against it to pick the player's views. Without this binding it
            // would count every live character as the player's.
            Container.Bind<Faction>().WithId("player").FromInstance(new Faction { Id = "player" });
            // Zenject's factory builds a RoomModel from a static and a dynamic model and fills the
            // RoomModel's own injections, so rooms made through RoomModel.Factory get this
            // container's services.
            Container.BindFactory<RoomStaticModel, RoomDynamicModel, RoomModel, RoomModel.Factory>();
            Container.Bind<IWarehouse<Building>>().To<BuildingsWarehouse>().AsSingle();
            Container.Bind<IWarehouse<RoomImprovement>>().To<RoomImprovementsWarehouse>().AsSingle();
            // TutorialController injects this store as the player's rooms. In the battle scene,
            // DIBattleInstaller rebinds the same contract to the rival's rooms.
            Container.Bind<IWarehouse<RoomModel>>().To<RoomsWarehouse>().AsSingle();
            Container.Bind<IWarehouse<BaseCamp>>().To<BaseCampsWarehouse>().AsSingle();
            Container.Bind<RoomSystem>().AsSingle();
            // NonLazy makes the container build the quests system while the scene starts, even if
            // no class injects it.
            Container.Bind<Zaltanix.Core.Game.Base.Systems.QuestsSystem>().AsSingle().NonLazy();
            Container.Bind<ResourcesController>().FromInstance(resourcesController);
            Container.Bind<ConnectionController>().FromInstance(connectionController);
            Container.Bind<OpenConnectionController>().FromInstance(openConnectionController);
            Container.Bind<DoorConnectionController>().FromInstance(doorConnectionController);
            Container.Bind<WallConnectionController>().FromInstance(wallConnectionController);
            Container.Bind<StairsConnectionController>().FromInstance(stairsConnectionController);
            Container.Bind<RoomBuildingInfoController>().FromInstance(roomBuildingInfoController);
            // The three PoolByType bindings differ only by id, so a class injecting a PoolByType
            // must name "RoomBuildingAssetPool", "greenOverlayPool" or "redOverlayPool" to get one
            // of them.
            Container.Bind<PoolByType>().WithId("RoomBuildingAssetPool").FromInstance(roomBuildingAssetPool);
            Container.Bind<OneShotFXSystem>().FromInstance(oneShotFXSystem);
            Container.Bind<AudioSystem>().FromInstance(audioSystem);
            Container.Bind<CameraBoxedZoom>().WithId("mainCamera").FromInstance(mainCamera);
            Container.Bind<UIController>().FromInstance(uiController);
            Container.Bind<FactionsSystem>().AsSingle();
            // SkillController and TutorialController inject this controller; SkillController uses
            // it to find the room under a tapped cell of the camp's model.
            Container.Bind<BaseCampController>().FromInstance(baseCampController);
            // A scene with no battle leaves this field empty and gets no BattleController binding,
            // so in that scene only optional injections of it are satisfied.
            if (battleController != null)
            {
                Container.Bind<BattleController>().FromInstance(battleController);
            }
            Container.Bind<RoomController>().FromInstance(roomController);
            Container.Bind<RoomImprovementsController>().FromInstance(roomImprovementsController);
            // SectorController pools the cell views, so this one instance is where the scene's
            // cell views are shown, found and highlighted.
            Container.Bind<SectorController>().FromInstance(sectorController);
            Container.Bind<DoorObstaclesController>().FromInstance(doorObstaclesController);
            Container.Bind<RoomBuilderController>().FromInstance(roomBuilderController);
            Container.Bind<RoomInfoOverlayController>().FromInstance(roomInfoOverlayController);
            Container.Bind<RoomGadgetsSectorController>().FromInstance(roomGadgetsSectorController);
            Container.Bind<RoomImprovementsBuildController>().FromInstance(roomImprovementsBuildController);
            Container.Bind<RoomImprovementsEditorController>().FromInstance(roomImprovementsEditorController);
            Container.Bind<PoolByType>().WithId("greenOverlayPool").FromInstance(greenOverlayPool);
            Container.Bind<PoolByType>().WithId("redOverlayPool").FromInstance(redOverlayPool);
        }
    }
}
