// The base camp part of the main scene: its installer (the player's rooms, the room system), the
// resources controller and the connection pools; and the menu scene of the base camp's popups.
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using zaltanix.ui;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Zombies.Controllers.Resources;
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
    const string PopupsScene = "UI_BaseCampPopups";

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
      context.Installers.Add(installer);
      return context;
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
