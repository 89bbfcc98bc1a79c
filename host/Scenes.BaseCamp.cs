// The base camp part of the main scene: its installer (the player's rooms, the room system), the
// resources controller, the connection pools, the rooms' building info pool, the one-shot effects, the audio, the main camera and the building grid; and the menu scenes of the base camp's popups and menus.
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using zaltanix.ui;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Zombies.Controllers.Resources;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Utils.Behaviours.Particles;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Views.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Connections;
using Zaltanix.Zombies.Installers;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Views.Rooms.Connections;
using Zaltanix.Zombies.Utils.Localization;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Behaviours;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Controllers.Obstacles;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Controllers.Rooms.Sectors;
using Zaltanix.Zombies.States.MainScene;
using Zaltanix.Zombies.Utils.Behaviours.States;
using Zaltanix.Zombies.Utils.Input;
using Zaltanix.Zombies.Views.BaseCamps;
using Zaltanix.Zombies.Views.Obstacles.Static;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using Zaltanix.Zombies.Views.Rooms.Sectors;

namespace Zaltanix.Host
{
  public static class BaseCampScenes
  {
    public const string FinishRoom = "UI_FinishRoomPopup", BuyPremium = "UI_BuyPremiumPopup", BuyResources = "UI_BuyResourcesPopup";
    public const string BuildMenuName = "UI_BuildMenu", BuildingMenuName = "UI_BuildingMenu", BaseCampMenuName = "UI_BaseCampMenu";
    public const string BuildImprovementsMenuName = "UI_BuildImprovementsMenu", EditImprovementsMenuName = "UI_EditImprovementsMenu";
    const string PopupsScene = "UI_BaseCampPopups", MenusScene = "UI_BaseCampMenus";

    /// <summary>The main menu's arena button, and its build button that shows the build menu.</summary>
    public static MainMenu MainMenu(MainMenu menu)
    {
      menu.arenaButton = Scenes.Child(menu.transform, "ArenaButton").AddComponent<Button>();
      ArenasScenes.OpenOnClick(menu.arenaButton);
      Button(menu.transform, "BuildButton", () => menu.GetComponentInParent<MenuProvider>().GetMenu<BuildMenu>(BuildMenuName, build => build.Show(false)));
      return menu;
    }

    /// <summary>Adds the base camp's part to a scene; in the main scene also the task that shows the player's camp
    /// and the room and free builder widgets in the scene's UI.</summary>
    public static SceneContext Build(SceneContext context)
    {
      var installer = Install(context);
      var roots = context.gameObject.scene.GetRootGameObjects();
      var main = System.Array.Find(roots, go => go.name == "MainSceneController");
      if (main == null) return context;
      main.transform.Find("EnterTasks").gameObject.AddComponent<TaskShowPlayerCamp>();
      var ui = System.Array.Find(roots, go => go.name == "UI").transform;
      installer.baseCampController.View.GetComponentInChildren<ManagementState>().roomWidget = RoomWidget(ui);
      FreeBuilder(ui);
      return context;
    }

    /// <summary>Adds the base camp's part to a scene (its installer and what it binds).</summary>
    public static DIBaseCampInstaller Install(SceneContext context)
    {
      var installer = context.gameObject.AddComponent<DIBaseCampInstaller>();
      installer.resourcesController = new GameObject("ResourcesController").AddComponent<ResourcesController>();
      var connections = new GameObject("Connections").transform;
      installer.connectionController = Pooled<ConnectionController, ConnectionView>(connections);
      installer.openConnectionController = Pooled<OpenConnectionController, OpenConnectionView>(connections);
      installer.doorConnectionController = Pooled<DoorConnectionController, DoorConnectionView>(connections);
      installer.wallConnectionController = Pooled<WallConnectionController, WallConnectionView>(connections);
      installer.stairsConnectionController = Pooled<StairsConnectionController, StairsConnectionView>(connections);
      var rooms = new GameObject("Rooms").transform;
      installer.roomBuildingInfoController = Pooled<RoomBuildingInfoController, RoomBuildingInfoView>(rooms);
      var infoPool = installer.roomBuildingInfoController.GetComponent<ObjectPool>();
      infoPool.sceneContext = context;
      var info = infoPool.prefab.GetComponent<RoomBuildingInfoView>();
      info.RemainingTimeLabel = Text(info.transform, "RemainingTime");
      info.TimeFilledImage = Scenes.Child(info.transform, "TimeFilled").AddComponent<Image>();
      info.BuildingAssetPivot = Scenes.Child(info.transform, "BuildingAssetPivot").transform;
      info.ContentCanvas = Scenes.Child(info.transform, "Content").AddComponent<Canvas>();
      installer.roomBuildingAssetPool = ByType<Component>(rooms, "RoomBuildingAssetPool", "1x1", "2x1", "2x2", "orchard");
      installer.oneShotFXSystem = Scenes.Child(null, "OneShotFXSystem").AddComponent<OneShotFXSystem>();
      installer.oneShotFXSystem.effects = ByType<OneShotFx>(installer.oneShotFXSystem.transform, "Effects", Effects);
      installer.oneShotFXSystem.effects.FindPool("FX_FlyingMaterials").prefab = OneFx<TravelParticle>("FX_FlyingMaterials");
      var camera = Scenes.Child(null, "MainCamera");
      camera.tag = "MainCamera";
      installer.mainCamera = camera.AddComponent<CameraBoxedZoom>();
      installer.mainCamera.Camera = camera.AddComponent<Camera>();
      installer.mainCamera.Camera.orthographicSize = 10;
      installer.uiController = Scenes.Child(null, "UIController").AddComponent<Zaltanix.Zombies.UI.UIController>();
      installer.uiController.buildingGrid = Scenes.Child(installer.uiController.transform, "BuildingGrid");
      installer.uiController.buildingGrid.SetActive(false);
      installer.audioSystem = Scenes.Child(null, "AudioSystem").AddComponent<AudioSystem>();
      foreach (var clip in Clips) installer.audioSystem.clips.Add(new AudioClip { name = clip, length = 2 });
      AddCamp(context, installer);
      context.Installers.Add(installer);
      return installer;
    }

    /// <summary>The scenes of the in-game test harnesses: "TestBuild" (the placement rules checked on fresh camps, and
    /// the camp TestBuildBaseCampTask shows for the harness's UI) and "TestBaseCamp" (BuildBaseCampTestTask), which the kernel
    /// enters (TestSceneModel gives the model) and whose controller runs the tasks; and "TestProgressBar" (a progress bar
    /// following two task managers of ProgressBarTestTasks, all started as the scene loads).</summary>
    public static void RegisterTests()
    {
      SceneManager.AddBuilder(TestBuildScene, () =>
      {
        var context = TestScene(TestBuildScene, out var tasks);
        var test = new GameObject("TestBuild").AddComponent<Zaltanix.Zombies.Test.TestBuild>();
        tasks.AddComponent<Zaltanix.Zombies.Test.TestBuildBaseCampTask>().TestBuild = test;
      });
      SceneManager.AddBuilder(TestProgressBarScene, () =>
      {
        var bar = new GameObject("ProgressBar").AddComponent<ProgressBarController>();
        bar.ProgressImage = Scenes.Child(bar.transform, "Fill").AddComponent<Image>();
        bar.RefreshRate = 0.2f;
        var managers = new System.Collections.Generic.List<zaltanix.taskmanager.TaskManager>();
        for (int i = 0; i < 2; i++)
        {
          var manager = new GameObject("Tasks" + i).AddComponent<zaltanix.taskmanager.TaskManager>();
          for (int t = 0; t < 3; t++) Scenes.Child(manager.transform, "Task" + t).AddComponent<ProgressBarTestTask>();
          manager.StartTasks();
          managers.Add(manager);
        }
        bar.StartShowingProgress(managers);
      });
      SceneManager.AddBuilder(TestBaseCampScene, () =>
      {
        TestScene(TestBaseCampScene, out var tasks);
        tasks.AddComponent<BuildBaseCampTestTask>();
      });
    }

    public const string TestBuildScene = "TestBuild", TestBaseCampScene = "TestBaseCamp", TestProgressBarScene = "TestProgressBar";

    /// <summary>The model of a harness scene, for the kernel to enter.</summary>
    public static zaltanix.kernel.SceneModel TestSceneModel(string name)
    {
      return new zaltanix.kernel.SceneModel { sceneName = name, id = 10, sceneControllerName = name + "SceneController", loadType = zaltanix.kernel.SceneModel.LOAD_TYPE.ASYNC };
    }

    static SceneContext TestScene(string name, out GameObject tasks)
    {
      var context = new GameObject("SceneContext").AddComponent<SceneContext>();
      UIScenes.AddSceneUI(context);
      Install(context);
      CharactersScenes.Build(context);
      var controller = new GameObject(name + "SceneController").AddComponent<zaltanix.kernel.SceneController>();
      tasks = Scenes.Child(controller.transform, "EnterTasks");
      controller.enterTasks = tasks.AddComponent<zaltanix.taskmanager.TaskManager>();
      controller.exitTasks = Scenes.Child(controller.transform, "ExitTasks").AddComponent<zaltanix.taskmanager.TaskManager>();
      return context;
    }

    /// <summary>The room's contextual widget in the scene's UI: its name, level and warning labels, its premium and
    /// resources offers and its modify button.</summary>
    static ContextualRoomWidget RoomWidget(Transform ui)
    {
      var go = Scenes.Child(ui, "ContextualRoomWidget");
      var widget = go.AddComponent<ContextualRoomWidget>();
      widget.UiElement = go.AddComponent<DoozyUI.UIElement>();
      widget.UiElement.elementName = "ContextualRoomWidget";
      widget.UiElement.startHidden = true;
      widget.UpdateCycle = 0.5f;
      widget.RoomNameLabel = Text(go.transform, "RoomName");
      widget.RoomLevelLabel = Text(go.transform, "RoomLevel").gameObject.AddComponent<FormattedLocalizedLabel>();
      widget.RoomWarningMessage = Text(go.transform, "Warning").gameObject.AddComponent<FormattedLocalizedLabel>();
      widget.FreeCrossImage = Scenes.Child(go.transform, "FreeCross");
      widget.PremiumOfferButton = Offer(go.transform, "PremiumOffer", widget.OnPremiumUpdateButtonClicked);
      widget.PremiumOfferTitle = Text(widget.PremiumOfferButton.transform, "Title").gameObject.AddComponent<LocalizedLabel>();
      widget.PremiumOfferTitle.key = "UI_PREMIUM_UPGRADE_BUTTON";
      widget.ResourcesOfferButton = Offer(go.transform, "ResourcesOffer", widget.OnResourceUpdateClicked);
      Button(go.transform, "ModifyButton", widget.OnModifyButtonClicked);
      return widget;
    }

    /// <summary>The free builder offer in the scene's UI: an hour after the guided tutorial, claimed with a tap.</summary>
    static FreeBuilderWidget FreeBuilder(Transform ui)
    {
      var go = Scenes.Child(ui, "FreeBuilderWidget");
      var widget = go.AddComponent<FreeBuilderWidget>();
      Services.Set(widget, "_timeLeftLabel", Text(go.transform, "TimeLeft"));
      Services.Set(widget, "_progressBar", Scenes.Child(go.transform, "Progress").AddComponent<Slider>());
      Services.Set(widget, "_animator", go.AddComponent<Animator>());
      var background = Scenes.Child(go.transform, "Background").AddComponent<Button>();
      background.onClick.AddListener(widget.OnClick);
      Services.Set(widget, "_backgroundImage", background);
      Services.Set(widget, "_titleLabel", Text(go.transform, "Title").gameObject.AddComponent<LocalizedLabel>());
      Services.Set(widget, "_offerDelay", 3600);
      Services.Set(widget, "_hideTime", 5f);
      Services.Set(widget, "_waitingKey", "UI_FREE_BUILDER_WAITING");
      Services.Set(widget, "_claimableKey", "UI_FREE_BUILDER_CLAIMABLE");
      return widget;
    }

    static PriceButton Offer(Transform parent, string name, UnityEngine.Events.UnityAction click)
    {
      var go = Scenes.Child(parent, name);
      go.AddComponent<Button>().onClick.AddListener(click);
      var offer = go.AddComponent<PriceButton>();
      offer.priceLabel = Text(go.transform, "Price");
      return offer;
    }

    /// <summary>The main scene's last enter task: the player's camp (12 by 6 cells, the ground on row 3) holds the
    /// player's rooms at their cells and is shown; then it rests in management mode, its grid taking taps.</summary>
    public class TaskShowPlayerCamp : zaltanix.taskmanager.Task
    {
      [Inject] BaseCampController _controller;
      [Inject] IWarehouse<RoomModel> _rooms;

      protected override void DoStart()
      {
        ShowCamp(_controller, "basecamp-player", _rooms);
        _controller.View.EnterManagementMode();
        _controller.View.UnlockNavigation();
        Complete();
      }
    }

    /// <summary>Shows a camp of the rooms (each at its cell) with the controller, and returns it.</summary>
    public static BaseCamp ShowCamp(BaseCampController controller, string id, System.Collections.Generic.IEnumerable<RoomModel> rooms)
    {
      var camp = new BaseCamp(new BaseCampStaticModel { id = "basecamp", width = 12, height = 6, ground_level = 3 },
        new BaseCampDynamicModel { id = id, templateId = "basecamp" });
      foreach (var room in rooms) camp.AddRoom(room);
      controller.Show(camp);
      return camp;
    }

    /// <summary>A cell of the camp's grid (and of a room's grid), in world units.</summary>
    public static readonly Vector2 Cell = new Vector2(4, 3);

    /// <summary>The room templates and improvements that have a view, and the room sizes of the builder's overlays.</summary>
    public static readonly string[] Rooms = { "headquarters", "warehouse", "orchard" }, Improvements = { "walls", "cannon", "materialCrate" },
      Sizes = { "1x1", "2x1", "1x2", "2x2", "orchard" };

    /// <summary>The camp's part of a scene (the main scene's own camp; an enemy's in battle): its controller and view
    /// (the grid, the rooms' parent, the deploy areas, the states), the rooms' and improvements' pools by template,
    /// the cells, the doors (on the walking line, on layer DoorObstacle: their core collider, health and AI), the room builder with its overlays, and a battle controller.</summary>
    public static BaseCampController AddCamp(SceneContext context, DIBaseCampInstaller installer)
    {
      var camp = new GameObject("BaseCamp");
      var controller = installer.baseCampController = camp.AddComponent<BaseCampController>();
      var view = controller.View = Scenes.Child(camp.transform, "BaseCampView").AddComponent<BaseCampView>();
      view.mouseToGrid = Grid(view.transform);
      view.roomsParent = Scenes.Child(view.transform, "Rooms").transform;
      view.leftDeployArea = Scenes.Child(view.transform, "LeftDeployArea").transform;
      view.rightDeployArea = Scenes.Child(view.transform, "RightDeployArea").transform;
      view.statesController = Scenes.Child(view.transform, "States").AddComponent<StatesController>();
      State<ManagementState>(view.statesController, "Management");
      State<BuildingState>(view.statesController, "Building");
      State<BuildImprovementsState>(view.statesController, "BuildImprovements");
      State<EditImprovementsState>(view.statesController, "EditImprovements");
      State<RoomInfoState>(view.statesController, "RoomInfo");
      installer.battleController = new GameObject("BattleController").AddComponent<BattleController>();

      installer.roomController = ByTemplate<RoomController>(context, "RoomController", Rooms, RoomPrefab);
      installer.roomController.SectorDimensions = Cell;
      installer.roomImprovementsController = ByTemplate<RoomImprovementsController>(context, "RoomImprovementsController", Improvements, ImprovementPrefab);
      installer.sectorController = Pooled<SectorController, SectorView>(camp.transform);
      var sector = installer.sectorController.GetComponent<ObjectPool>().prefab.GetComponent<SectorView>();
      sector.highlight = Scenes.Child(sector.transform, "Highlight");
      sector.undergroundTile = Scenes.Child(sector.transform, "UndergroundTile");
      installer.doorObstaclesController = Pooled<DoorObstaclesController, DoorObstacleView>(camp.transform);
      installer.doorObstaclesController.DoorZAxisOffset = CharactersScenes.NodeZDepth;
      var door = installer.doorObstaclesController.GetComponent<ObjectPool>().prefab;
      door.layer = LayerMask.NameToLayer("DoorObstacle");
      door.AddComponent<HealthLogic>();
      door.AddComponent<AIEntityController>();
      door.AddComponent<BoxCollider>().center = new Vector3(0, 1, 0);
      door.AddComponent<CoreColliderLogic>().BaseViewObject = door;
      foreach (var pool in camp.GetComponentsInChildren<ObjectPool>(true)) pool.sceneContext = context;

      installer.roomBuilderController = Scenes.Child(camp.transform, "RoomBuilderController").AddComponent<RoomBuilderController>();
      var builder = Scenes.Child(installer.roomBuilderController.transform, "RoomBuilderView").AddComponent<RoomBuilderView>();
      builder.Initialize(Cell.x, Cell.y);
      builder.leftArrowContainer = Scenes.Child(builder.transform, "LeftArrow").transform;
      builder.rightArrowContainer = Scenes.Child(builder.transform, "RightArrow").transform;
      builder.bottomArrowContainer = Scenes.Child(builder.transform, "BottomArrow").transform;
      builder.topArrowContainer = Scenes.Child(builder.transform, "TopArrow").transform;
      builder.gameObject.SetActive(false);
      installer.roomBuilderController.View = builder;
      installer.roomInfoOverlayController = Scenes.Child(camp.transform, "RoomInfoOverlayController").AddComponent<RoomInfoOverlayController>();
      var overlay = installer.roomInfoOverlayController.View = Scenes.Child(installer.roomInfoOverlayController.transform, "RoomInfoOverlay").AddComponent<RoomInfoOverlayView>();
      overlay.RoomNameLabel = Text(overlay.transform, "RoomName");
      overlay.RoomLevelLabel = Text(overlay.transform, "RoomLevel");
      overlay.gameObject.SetActive(false);
      installer.roomGadgetsSectorController = Pooled<RoomGadgetsSectorController, Transform>(camp.transform);
      installer.roomImprovementsBuildController = Scenes.Child(camp.transform, "RoomImprovementsBuildController").AddComponent<RoomImprovementsBuildController>();
      installer.roomImprovementsEditorController = Scenes.Child(camp.transform, "RoomImprovementsEditorController").AddComponent<RoomImprovementsEditorController>();
      installer.greenOverlayPool = ByType<Component>(camp.transform, "GreenOverlays", Sizes);
      installer.redOverlayPool = ByType<Component>(camp.transform, "RedOverlays", Sizes);
      return controller;
    }

    static MouseToGrid Grid(Transform parent)
    {
      var grid = Scenes.Child(parent, "Grid").AddComponent<MouseToGrid>();
      grid.cellWidth = Cell.x;
      grid.cellHeight = Cell.y;
      return grid;
    }

    public static void State<S>(StatesController states, string id) where S : State
    {
      var state = Scenes.Child(states.transform, id).AddComponent<S>();
      state.Id = id;
      states.states.Add(state);
    }

    /// <summary>A controller with one pool per template, each of copies of the prefab made for it.</summary>
    public static C ByTemplate<C>(SceneContext context, string name, string[] types, System.Func<string, GameObject> prefab) where C : PooledByTypeController
    {
      var controller = new GameObject(name).AddComponent<C>();
      foreach (var type in types)
      {
        var go = Scenes.Child(controller.transform, type);
        var pool = go.AddComponent<ObjectPool>();
        pool.sceneContext = context;
        pool.prefab = prefab(type);
        controller.pools.Add(new PooledByTypeNode { type = type, Pool = go.AddComponent<GenericPooledController>() });
      }
      return controller;
    }

    /// <summary>A room: its view (an orchard's with its combined production) with its grid of improvement cells (on the walking line), highlight, fog and building marks, dragged over the camp.</summary>
    static GameObject RoomPrefab(string template)
    {
      var prefab = UnityEngine.Assets.Prefab(template);
      if (template == "orchard") prefab.AddComponent<Zaltanix.Zombies.Utils.Behaviours.Rooms.ResourcesCombinedProduction>();
      var view = template == "orchard" ? prefab.AddComponent<OrchardView>() : prefab.AddComponent<RoomView>();
      view.mouseToGrid = Grid(prefab.transform);
      view.mouseToGrid.transform.localPosition = new Vector3(0, 0, CharactersScenes.NodeZDepth);
      view.highlight = Scenes.Child(prefab.transform, "Highlight");
      view.fogOfWar = Scenes.Child(prefab.transform, "FogOfWar");
      view.buildingInProgress = Scenes.Child(prefab.transform, "BuildingInProgress");
      prefab.AddComponent<SnappedDragOverGrid>();
      return prefab;
    }

    /// <summary>An improvement (layer "Obstacle", which units see): its view (a cannon's, a crate's with its crate and rubbish) with its model container, rotate button, core collider, health, status, sight and AI on its root (a trap's with its tree).</summary>
    static GameObject ImprovementPrefab(string template)
    {
      var prefab = UnityEngine.Assets.Prefab(template);
      prefab.layer = LayerMask.NameToLayer("Obstacle");
      RoomImprovementView view;
      if (template == "materialCrate")
      {
        var crate = prefab.AddComponent<MaterialCrateImprovementView>();
        crate.CrateObj = Scenes.Child(prefab.transform, "Crate");
        crate.CrateRubbishObj = Scenes.Child(prefab.transform, "Rubbish");
        view = crate;
      }
      else view = template == "cannon" ? prefab.AddComponent<CannonImprovementView>() : prefab.AddComponent<RoomImprovementView>();
      view.ImprovemntContainer = Scenes.Child(prefab.transform, "Model").transform;
      view.RotateButton = Scenes.Child(prefab.transform, "RotateButton");
      view.coreCollider = prefab.AddComponent<BoxCollider>();
      prefab.AddComponent<SnappedDragOverGrid>();
      prefab.AddComponent<HealthLogic>();
      prefab.AddComponent<StatusEffectLogic>();
      Scenes.Child(prefab.transform, "Sight").AddComponent<SightLogic>();
      var ai = prefab.AddComponent<AIEntityController>();
      if (template == "cannon") CharactersScenes.Trap(view, ai);
      return prefab;
    }

    /// <summary>The clips the code plays by name (blank, two seconds long).</summary>
    static readonly string[] Clips = { "zombies_music_combat", "zombies_jingle_splash", "deploy_characters", "UI-CountMaterials", "UI-BuildRoom" };

    /// <summary>The one-shot effects the code plays by name.</summary>
    static readonly string[] Effects = { "FX_BuildRoom", "FX_LevelUpBar", "FX_FlyingMaterials", "FX_TouchDeploySquad", "FX_DestroyWarehouseMaterials",
      "FX_SurpriseBox", "FX_GrenadeLauncherShoot", "FX_AutomaticMachineGunShoot", "FX_CanonMachineShoot" };

    /// <summary>A pool by type under the parent, one pool of blank objects (with a C, when C is an effect) per type.</summary>
    static PoolByType ByType<C>(Transform parent, string name, params string[] types) where C : Component
    {
      var byType = Scenes.Child(parent, name).AddComponent<PoolByType>();
      foreach (var type in types)
      {
        var pool = Scenes.Child(byType.transform, type).AddComponent<ObjectPool>();
        pool.prefab = typeof(C) == typeof(OneShotFx) ? OneFx<OneShotFx>(type) : UnityEngine.Assets.Prefab(type);
        byType.pools.Add(new PoolByType.Node { type = type, pool = pool });
      }
      return byType;
    }

    static GameObject OneFx<F>(string name) where F : OneShotFx
    {
      var prefab = UnityEngine.Assets.Prefab(name);
      prefab.AddComponent<ParticleSystem>();
      prefab.AddComponent<F>();
      return prefab;
    }

    /// <summary>A pooled controller under the parent, with its pool of blank views.</summary>
    static C Pooled<C, V>(Transform parent) where C : Component where V : Component
    {
      var go = Scenes.Child(parent, typeof(C).Name);
      var pool = go.AddComponent<ObjectPool>();
      pool.prefab = UnityEngine.Assets.Prefab(typeof(V).Name);
      pool.prefab.AddComponent<V>();
      return go.AddComponent<C>();
    }

    /// <summary>The popups' rows of the UISettings table and the builder of their scene.</summary>
    public static void Register(System.Collections.Generic.List<MenuModel> table)
    {
      foreach (var name in new[] { FinishRoom, BuyPremium, BuyResources })
        table.Add(new MenuModel { menuName = name, sceneName = PopupsScene });
      SceneManager.AddBuilder(PopupsScene, () =>
      {
        var menus = UIScenes.MenuScene();
        var finish = UIScenes.Menu<FinishRoomPopup>(menus, FinishRoom, 30);
        finish.descriptionLabel = Text(finish.transform, "Description").gameObject.AddComponent<FormattedLocalizedLabel>();
        finish.descriptionLabel.key = "UI_FINISH_ROOM_DESCRIPTION";
        finish.costAmountLabel = Text(finish.transform, "Cost");
        Button(finish.transform, "AcceptButton", finish.OnAcceptButtonClicked);
        Button(finish.transform, "RefuseButton", finish.OnRefuseButtonClicked);

        var premium = UIScenes.Menu<BuyPremiumPopup>(menus, BuyPremium, 40);
        premium.amountLabel = Text(premium.transform, "Amount");
        Button(premium.transform, "ShopButton", premium.OnShopButtonClicked);
        Button(premium.transform, "CancelButton", premium.OnCancelButtonClicked);

        var resources = UIScenes.Menu<BuyResourcesPopup>(menus, BuyResources, 30);
        resources.amountLabel = Text(resources.transform, "Amount");
        resources.priceLabel = Text(resources.transform, "Price");
        Button(resources.transform, "BuyButton", resources.OnBuyButtonClicked);
        Button(resources.transform, "CancelButton", resources.OnCancelButtonClicked);
      });
      foreach (var name in new[] { BuildMenuName, BuildingMenuName, BaseCampMenuName, BuildImprovementsMenuName, EditImprovementsMenuName })
        table.Add(new MenuModel { menuName = name, sceneName = MenusScene });
      SceneManager.AddBuilder(MenusScene, () =>
      {
        var menus = UIScenes.MenuScene();
        var buildMenu = UIScenes.Menu<BuildMenu>(menus, BuildMenuName, 10);
        foreach (var room in Rooms) Button(buildMenu.transform, room, () => buildMenu.OnRoomButtonClick(room));
        UIScenes.Menu<BaseCampMenu>(menus, BaseCampMenuName, 10);
        var building = UIScenes.Menu<BuildingMenu>(menus, BuildingMenuName, 10);
        building.SaveButton = Scenes.Child(building.transform, "SaveButton").AddComponent<Button>();
        building.SaveButton.onClick.AddListener(building.OnSaveButtonClick);
        Button(building.transform, "CancelButton", building.OnCancelButtonClick);
        var build = UIScenes.Menu<BuildImprovementsMenu>(menus, BuildImprovementsMenuName, 10);
        Button(build.transform, "SaveButton", build.OnSaveButtonClick);
        Button(build.transform, "CancelButton", build.OnCancelButtonClick);
        var edit = UIScenes.Menu<EditImprovementsMenu>(menus, EditImprovementsMenuName, 10);
        Button(edit.transform, "SaveButton", edit.OnSaveButtonClick);
        Button(edit.transform, "CancelButton", edit.OnCancelButtonClick);
      });
    }

    static TextMeshProUGUI Text(Transform parent, string name)
    {
      return Scenes.Child(parent, name).AddComponent<TextMeshProUGUI>();
    }

    static void Button(Transform parent, string name, UnityEngine.Events.UnityAction click)
    {
      Scenes.Child(parent, name).AddComponent<Button>().onClick.AddListener(click);
    }
  }
}
