// The battle scene (id 2): the base camp's pieces (audio, effects, camera, grid UI), the battle's state,
// the two deploy areas, the plunder bar over a room and the battle's effects; its enter tasks (the
// tutorial arena check, the behaviour manager kept across scenes); and the menu scene of the battle's
// HUD, UI_GameplayMenu with its plunder bar.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using zaltanix.ui;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Frameworks.MVC;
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
using Zaltanix.Zombies.States.BattleScene;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Utils.Behaviours.States;
using Zaltanix.Zombies.Utils.Input;
using Zaltanix.Zombies.Views.BaseCamps;
using Zaltanix.Zombies.Views.Obstacles.Static;
using Zaltanix.Zombies.Views.Rooms;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using Zaltanix.Zombies.Views.Rooms.Sectors;
using Zaltanix.Zombies.Installers;
using Zaltanix.Zombies.Tasks;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.UI.Menus.Plunder;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Utils.Behaviours.Particles;
using Zaltanix.Zombies.Utils.Data;

namespace Zaltanix.Host
{
  public static class BattleScenes
  {
    public const string Gameplay = "UI_GameplayMenu";
    const string MenusScene = "UI_BattleMenus";

    /// <summary>The battle scene's enter tasks.</summary>
    public static void EnterTasks(GameObject tasks)
    {
      tasks.AddComponent<TaskCheckTutorialProgress>();
      tasks.AddComponent<TaskGetBehaviorManager>().BehaviorManagerName = "Behavior Manager";
      tasks.AddComponent<TaskShowRivalCamp>();
    }

    /// <summary>Adds the battle to a scene.</summary>
    public static SceneContext Build(SceneContext context)
    {
      CharactersScenes.Build(BaseCampScenes.Build(context));
      var installer = context.gameObject.AddComponent<DIBattleInstaller>();
      if (Object.FindObjectOfType<BattleController>() == null)
        installer.battleController = new GameObject("BattleController").AddComponent<BattleController>();
      var camp = Object.FindObjectOfType<BaseCampController>() ?? (installer.baseCampController = Camp());
      State<DeployState>(camp.View.statesController, "Deploy");
      State<BattleState>(camp.View.statesController, "Battle");
      if (Object.FindObjectOfType<RoomController>() == null) Rooms(context, installer);
      if (Object.FindObjectOfType<CharactersController>() == null)
      {
        installer.charactersController = new GameObject("CharactersController").AddComponent<CharactersController>();
        installer.squadController = new GameObject("SquadController").AddComponent<SquadController>();
        installer.pathfinderController = new GameObject("PathfinderController").AddComponent<PathfinderController>();
        installer.pathfinderController.SectorDimensions = Cell;
        installer.projectilesController = new GameObject("ProjectilesController").AddComponent<ProjectilesController>();
      }
      var deploy = new GameObject("DeployAreas").AddComponent<ObjectPool>();
      deploy.sceneContext = context;
      deploy.prefab = UnityEngine.Assets.Prefab("DeployArea");
      installer.deployAreasPool = deploy;

      var widget = UnityEngine.Assets.Prefab("PlunderWidget");
      var plunder = widget.AddComponent<PlunderWidget>();
      plunder.progressImage = Scenes.Child(widget.transform, "Progress").AddComponent<Image>();
      plunder.finishFx = Scenes.Child(widget.transform, "FinishFx");
      installer.uiWidgets = ByType(context, "ui_widgets", "PlunderWidget", widget);
      var fx = UnityEngine.Assets.Prefab("GetWarehouse");
      fx.AddComponent<ParticleSystem>();
      fx.AddComponent<OneShotParticle>();
      installer.battleFx = ByType(context, "battle_fx", "GetWarehouse", fx);
      context.Installers.Add(installer);
      return context;
    }

    /// <summary>A cell of the camp's grid, in world units.</summary>
    static readonly Vector2 Cell = new Vector2(4, 3);

    /// <summary>A camp's controller and view (its grid, rooms' parent, deploy areas and states), where the
    /// scene's base camp part has none.</summary>
    static BaseCampController Camp()
    {
      var controller = new GameObject("BaseCamp").AddComponent<BaseCampController>();
      var view = controller.View = Scenes.Child(controller.transform, "BaseCampView").AddComponent<BaseCampView>();
      view.mouseToGrid = Grid(view.transform);
      view.roomsParent = Scenes.Child(view.transform, "Rooms").transform;
      view.leftDeployArea = Scenes.Child(view.transform, "LeftDeployArea").transform;
      view.rightDeployArea = Scenes.Child(view.transform, "RightDeployArea").transform;
      view.statesController = Scenes.Child(view.transform, "States").AddComponent<StatesController>();
      return controller;
    }

    static MouseToGrid Grid(Transform parent)
    {
      var grid = Scenes.Child(parent, "Grid").AddComponent<MouseToGrid>();
      grid.cellWidth = Cell.x;
      grid.cellHeight = Cell.y;
      return grid;
    }

    static void State<S>(StatesController states, string id) where S : State
    {
      var state = Scenes.Child(states.transform, id).AddComponent<S>();
      state.Id = id;
      states.states.Add(state);
    }

    /// <summary>The rooms' controllers, where the scene's base camp part has none: a pool of room views per
    /// room template, the cells, the doors and the improvements.</summary>
    static void Rooms(SceneContext context, DIBattleInstaller installer)
    {
      var rooms = new GameObject("RoomControllers").transform;
      installer.roomController = Scenes.Child(rooms, "RoomController").AddComponent<RoomController>();
      installer.roomController.SectorDimensions = Cell;
      foreach (var template in new[] { "headquarters", "warehouse", "orchard" })
      {
        var prefab = UnityEngine.Assets.Prefab(template);
        var view = prefab.AddComponent<RoomView>();
        view.mouseToGrid = Grid(prefab.transform);
        view.highlight = Scenes.Child(prefab.transform, "Highlight");
        view.fogOfWar = Scenes.Child(prefab.transform, "FogOfWar");
        view.buildingInProgress = Scenes.Child(prefab.transform, "BuildingInProgress");
        installer.roomController.pools.Add(new PooledByTypeNode { type = template, Pool = Pool<GenericPooledController>(context, installer.roomController.transform, template, prefab) });
      }
      installer.sectorController = Pool<SectorController>(context, rooms, "SectorController", Blank<SectorView>());
      var door = Blank<DoorObstacleView>();
      door.AddComponent<HealthLogic>();
      installer.doorObstaclesController = Pool<DoorObstaclesController>(context, rooms, "DoorObstaclesController", door);
      installer.roomImprovementsController = Scenes.Child(rooms, "RoomImprovementsController").AddComponent<RoomImprovementsController>();
      foreach (var template in new[] { "walls", "materialCrate" })
        installer.roomImprovementsController.pools.Add(new PooledByTypeNode { type = template, Pool = Pool<GenericPooledController>(context, installer.roomImprovementsController.transform, template, Improvement(template)) });
    }

    /// <summary>An improvement: its view (a crate's with its crate and rubbish) with its model container, rotate button, core collider, health, status and AI.</summary>
    static GameObject Improvement(string template)
    {
      var prefab = UnityEngine.Assets.Prefab(template);
      RoomImprovementView view;
      if (template == "materialCrate")
      {
        var crate = prefab.AddComponent<MaterialCrateImprovementView>();
        crate.CrateObj = Scenes.Child(prefab.transform, "Crate");
        crate.CrateRubbishObj = Scenes.Child(prefab.transform, "Rubbish");
        view = crate;
      }
      else view = prefab.AddComponent<RoomImprovementView>();
      view.ImprovemntContainer = Scenes.Child(prefab.transform, "Model").transform;
      view.RotateButton = Scenes.Child(prefab.transform, "RotateButton");
      view.coreCollider = prefab.AddComponent<BoxCollider>();
      prefab.AddComponent<SnappedDragOverGrid>();
      prefab.AddComponent<HealthLogic>();
      prefab.AddComponent<StatusEffectLogic>();
      Scenes.Child(prefab.transform, "AI").AddComponent<Zaltanix.Zombies.Behaviours.AIEntityController>();
      return prefab;
    }

    static GameObject Blank<V>() where V : Component
    {
      var prefab = UnityEngine.Assets.Prefab(typeof(V).Name);
      prefab.AddComponent<V>();
      return prefab;
    }

    static C Pool<C>(SceneContext context, Transform parent, string name, GameObject prefab) where C : Component
    {
      var go = Scenes.Child(parent, name);
      var pool = go.AddComponent<ObjectPool>();
      pool.sceneContext = context;
      pool.prefab = prefab;
      return go.AddComponent<C>();
    }

    static PoolByType ByType(SceneContext context, string name, string type, GameObject prefab)
    {
      var byType = new GameObject(name).AddComponent<PoolByType>();
      var pool = Scenes.Child(byType.transform, type).AddComponent<ObjectPool>();
      pool.sceneContext = context;
      pool.prefab = prefab;
      byType.pools.Add(new PoolByType.Node { type = type, pool = pool });
      return byType;
    }

    /// <summary>The HUD's row of the UISettings table and the builder of its scene.</summary>
    public static void Register(List<MenuModel> table)
    {
      table.Add(new MenuModel { menuName = Gameplay, sceneName = MenusScene });
      SceneManager.AddBuilder(MenusScene, () =>
      {
        var menu = UIScenes.Menu<GameplayMenu>(UIScenes.MenuScene(), Gameplay, 5);
        menu.charactersLabel = Text(menu.transform, "Characters");
        menu.resultLabel = Text(menu.transform, "Result");
        var bar = Scenes.Child(menu.transform, "Plunder");
        bar.AddComponent<DoozyUI.UIElement>();
        menu.plunderMenu = bar.AddComponent<PlunderMenu>();
        Services.Set(menu.plunderMenu, "_plunderedProgressBar", Scenes.Child(bar.transform, "Bar").AddComponent<Slider>());
        Services.Set(menu.plunderMenu, "_plunderedAmountLabel", Text(bar.transform, "Plundered"));
        Services.Set(menu.plunderMenu, "_availableAmountLabel", Text(bar.transform, "Available"));
      });
    }

    static TextMeshProUGUI Text(Transform parent, string name)
    {
      return Scenes.Child(parent, name).AddComponent<TextMeshProUGUI>();
    }
  }
}
