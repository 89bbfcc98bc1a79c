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
using Zaltanix.Zombies.Views.Rooms.Connections;
using Zaltanix.Zombies.Utils.Localization;

namespace Zaltanix.Host
{
  public static class BaseCampScenes
  {
    public const string FinishRoom = "UI_FinishRoomPopup", BuyPremium = "UI_BuyPremiumPopup", BuyResources = "UI_BuyResourcesPopup";
    public const string BuildMenuName = "UI_BuildMenu", BuildingMenuName = "UI_BuildingMenu", BaseCampMenuName = "UI_BaseCampMenu";
    const string PopupsScene = "UI_BaseCampPopups", MenusScene = "UI_BaseCampMenus";

    /// <summary>The main menu's arena button.</summary>
    public static MainMenu MainMenu(MainMenu menu)
    {
      menu.arenaButton = Scenes.Child(menu.transform, "ArenaButton").AddComponent<Button>();
      ArenasScenes.OpenOnClick(menu.arenaButton);
      return menu;
    }

    /// <summary>Adds the base camp to a scene.</summary>
    public static SceneContext Build(SceneContext context)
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
      installer.baseCampController = Scenes.Child(null, "BaseCampController").AddComponent<Zaltanix.Zombies.Controllers.BaseCamps.BaseCampController>();
      installer.baseCampController.View = Scenes.Child(installer.baseCampController.transform, "BaseCampView").AddComponent<Zaltanix.Zombies.Views.BaseCamps.BaseCampView>();
      installer.baseCampController.View.mouseToGrid = installer.baseCampController.View.gameObject.AddComponent<Zaltanix.Zombies.Utils.Input.MouseToGrid>();
      context.Installers.Add(installer);
      return context;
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
      foreach (var name in new[] { BuildMenuName, BuildingMenuName, BaseCampMenuName })
        table.Add(new MenuModel { menuName = name, sceneName = MenusScene });
      SceneManager.AddBuilder(MenusScene, () =>
      {
        var menus = UIScenes.MenuScene();
        UIScenes.Menu<BuildMenu>(menus, BuildMenuName, 10);
        UIScenes.Menu<BaseCampMenu>(menus, BaseCampMenuName, 10);
        var building = UIScenes.Menu<BuildingMenu>(menus, BuildingMenuName, 10);
        building.SaveButton = Scenes.Child(building.transform, "SaveButton").AddComponent<Button>();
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
