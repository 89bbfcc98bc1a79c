// The arenas' part of the scenes: the tutorial system of the whole game; in the main scene, the
// enemy system that finds the arena's opponents, the pooled arena cards and their rewards; the arenas
// menu scene (a strip of arena cards) that the main menu's arena button opens.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using zaltanix.ui;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Zombies.Controllers.Arena;
using Zaltanix.Zombies.Installers;
using Zaltanix.Zombies.UI.Menus.Arenas;
using Zaltanix.Zombies.Utils.Localization;
using Zaltanix.Zombies.Views.Arenas;

namespace Zaltanix.Host
{
  public static class ArenasScenes
  {
    /// <summary>The project-wide installers: the tutorial system.</summary>
    public static IEnumerable<MonoInstaller> Installers(GameObject root)
    {
      return new MonoInstaller[] { root.AddComponent<DITutorialSystemInstaller>() };
    }

    /// <summary>The main scene's enemy system, arena cards and their rewards, and the chapters of levels.</summary>
    public static void AddToMain(SceneContext context)
    {
      context.Installers.Add(context.gameObject.AddComponent<DIEnemiesSystemInstaller>());
      var installer = context.gameObject.AddComponent<DIArenasInstaller>();
      var arenas = new GameObject("ArenaCards").transform;
      installer.arenaController = Pooled<ArenaController>(context, arenas, Card());
      var reward = UnityEngine.Assets.Prefab("ArenaRewardView");
      var rewardView = reward.AddComponent<ArenaRewardView>();
      rewardView.rewardIcon = Scenes.Child(reward.transform, "Icon").AddComponent<Image>();
      rewardView.normalMaterial = Normal;
      rewardView.greyscaleMaterial = Greyscale;
      installer.arenaRewardsController = Pooled<ArenaRewardsController>(context, arenas, reward);
      context.Installers.Add(installer);
    }

    static readonly Material Normal = new Material((Material)null) { name = "Normal" }, Greyscale = new Material((Material)null) { name = "Greyscale" };

    /// <summary>An arena card: its name, zone, required Elo or progress, rewards, featured image and fight button.</summary>
    static GameObject Card()
    {
      var card = UnityEngine.Assets.UIPrefab("ArenaUIView");
      var view = card.AddComponent<ArenaUIView>();
      view.nameLabel = Label<LocalizedLabel>(card.transform, "Name");
      view.zoneLabel = Label<FormattedLocalizedLabel>(card.transform, "Zone");
      view.zoneLabel.key = "UI_ARENA_ZONE";
      view.zoneIcon = Scenes.Child(card.transform, "ZoneIcon").AddComponent<Image>();
      view.rewardsContainer = Scenes.Child(card.transform, "Rewards").transform;
      view.featuredImage = Scenes.Child(card.transform, "FeaturedImage").AddComponent<Image>();
      view.requiredEloLabel = Scenes.Child(card.transform, "RequiredElo").AddComponent<TextMeshProUGUI>();
      view.eloIcon = Scenes.Child(card.transform, "EloIcon").AddComponent<Image>();
      var button = Scenes.Child(card.transform, "BattleButton");
      view.battleButton = button.AddComponent<DoozyUI.UIButton>();
      button.AddComponent<Button>().onClick.AddListener(view.OnBattleButtonClicked);
      view.normalMaterial = Normal;
      view.greyscaleMaterial = Greyscale;
      return card;
    }

    static L Label<L>(Transform parent, string name) where L : LocalizedLabel
    {
      var go = Scenes.Child(parent, name);
      go.AddComponent<TextMeshProUGUI>();
      return go.AddComponent<L>();
    }

    static C Pooled<C>(SceneContext context, Transform parent, GameObject prefab) where C : Component
    {
      var go = Scenes.Child(parent, typeof(C).Name);
      var pool = go.AddComponent<ObjectPool>();
      pool.sceneContext = context;
      pool.prefab = prefab;
      return go.AddComponent<C>();
    }

    /// <summary>The arenas menu's scene: the menu and its scrolled strip of cards.</summary>
    public static void BuildMenu()
    {
      var menu = UIScenes.Menu<ArenasMenu>(UIScenes.MenuScene(), UIScenes.Arenas, 0);
      menu.scrollRect = Scenes.Child(menu.transform, "ScrollRect").AddComponent<ScrollRect>();
      var content = new GameObject("Content", typeof(RectTransform));
      content.transform.SetParent(menu.scrollRect.transform, false);
      menu.scrollRect.content = (RectTransform)content.transform;
    }

    /// <summary>The main menu's arena button opens the arenas menu (it lays its cards, then shows them).</summary>
    public static void OpenOnClick(Button arenaButton)
    {
      arenaButton.onClick.AddListener(() => arenaButton.GetComponentInParent<MenuProvider>().GetMenu<ArenasMenu>(UIScenes.Arenas, menu =>
      {
        menu.Initialize();
        menu.Show(false);
      }));
    }
  }
}
