// The battle scene (id 2): the base camp's pieces (audio, effects, camera, grid UI), the battle's state,
// the two deploy areas, the plunder bar over a room and the battle's effects; its enter tasks (the
// tutorial arena check, the behaviour manager kept across scenes), the enemy system; and the menu scene
// of the battle's HUD, UI_GameplayMenu with its plunder bar and skill buttons.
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
      var camp = context.GetComponent<DIBaseCampInstaller>().baseCampController;
      BaseCampScenes.State<DeployState>(camp.View.statesController, "Deploy");
      BaseCampScenes.State<BattleState>(camp.View.statesController, "Battle");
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
      // The squad's units plunder: each unit prefab of the battle holds the plunder logic with its movement and AI.
      foreach (var pool in context.GetComponent<DICharactersControllersInstaller>().charactersController.GetComponentsInChildren<ObjectPool>())
      {
        var logic = pool.prefab.AddComponent<PlunderActionLogic>();
        logic.movementController = pool.prefab.GetComponent<MovementController>();
        logic.AiController = pool.prefab.GetComponent<Zaltanix.Zombies.Behaviours.AIEntityController>();
      }
      context.Installers.Add(installer);
      // The enemy system, whose found enemy's camp the battle shows.
      context.Installers.Add(context.gameObject.AddComponent<DIEnemiesSystemInstaller>());
      return context;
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
        for (int i = 0; i < 3; i++) menu.skillButtons.Add(SkillButton(menu, i));
      });
    }

    /// <summary>A skill button ("Skill0", ...), hidden until the deployed squad has its skill: its cooldown image (an icon and the overlay that drains).</summary>
    static CooldownImage SkillButton(GameplayMenu menu, int index)
    {
      var button = Scenes.Child(menu.transform, "Skill" + index);
      button.SetActive(false);
      button.AddComponent<Button>().onClick.AddListener(() => menu.OnSkillButtonClicked(index));
      var cooldown = button.AddComponent<CooldownImage>();
      cooldown._mainImage = Scenes.Child(button.transform, "Icon").AddComponent<Image>();
      cooldown._cooldownOverlayImage = Scenes.Child(button.transform, "Cooldown").AddComponent<Image>();
      cooldown._cooldownOverlayImage.gameObject.SetActive(false);
      cooldown.flashDuration = 0.2f;
      return cooldown;
    }

    static TextMeshProUGUI Text(Transform parent, string name)
    {
      return Scenes.Child(parent, name).AddComponent<TextMeshProUGUI>();
    }
  }
}
