// The store's part of the UI: the game's confirmation popup on the UI_ConfirmationPopup menu, the Shop's
// gacha offers, the loading popup and the gacha prize menu in their menu scene, and the labels they show.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using zaltanix.ui;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.Gachas;
using Zenject;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.UI.Widgets;

namespace Zaltanix.Host
{
  public static class StoreScenes
  {
    /// <summary>
    /// Register maps both menu names to PopupsScene, so opening either one loads that single scene,
    /// whose builder creates both menus.
    /// </summary>
    public const string Loading = "UI_LoadingPopup", GachaPrize = "UI_GachaPrizeMenu";
    const string PopupsScene = "UI_GamePopups";

    /// <summary>The game's confirmation popup beside the core popup of the same menu.</summary>
    public static void AddConfirmation(Transform menu)
    {
      // The popup goes on the menu object itself, so it shares the Canvas and the AcceptButton
      // with its Label that UIScenes.Popup made. UIScenes.Register calls this after Popup for that
      // reason, and Find would return null without those objects.
      var popup = menu.gameObject.AddComponent<ConfirmationPopup>();
      popup.canvas = menu.GetComponent<Canvas>();
      popup.descriptionLabel = Text(menu, "Description");
      popup.acceptLabel = menu.Find("AcceptButton/Label").GetComponent<TextMeshProUGUI>();
      menu.Find("AcceptButton").GetComponent<Button>().onClick.AddListener(popup.OnAcceptButtonClicked);
      // Popup builds only the accept button, so the cancel button and its label are created and
      // wired here.
      var cancel = Scenes.Child(menu, "CancelButton");
      cancel.AddComponent<Button>().onClick.AddListener(popup.OnCancelButtonClicked);
      popup.cancelLabel = Text(cancel.transform, "Label");
      popup.cancelButton = cancel;
      popup.resourceLabel = Label<ResourceRelatedLabel>(menu, "Cost");
    }

    /// <summary>The Shop's offers: a StoreGachaItemWidget per active gacha spin of the catalog, named by it.</summary>
    public static void AddGachaShop(Transform shop)
    {
      // The catalog is resolved when the UI_Popups scene is built, so it must already be bound and
      // loaded in the project container by then.
      var catalog = ProjectContext.Instance.Container.Resolve<GameStaticModel>();
      foreach (var id in catalog.GachaSpins)
      {
        var spin = (GachaSpinStaticModel)catalog.GetGachaSpin(id);
        // Inactive spins get no widget. Each active spin gets a child named by its id.
        if (!spin.active) continue;
        var go = Scenes.Child(shop, id);
        var widget = go.AddComponent<StoreGachaItemWidget>();
        widget.GachaModel = spin;
        // Services.Set writes private fields by reflection, so these strings must match the
        // widget's field names exactly.
        Services.Set(widget, "_nameLabel", Text(go.transform, "Name"));
        var price = Label<ResourceRelatedLabel>(go.transform, "PriceButton");
        price.gameObject.AddComponent<Button>().onClick.AddListener(widget.OnPriceButtonClicked);
        Services.Set(widget, "_priceLabel", price);
        Services.Set(widget, "_guaranteedResourceLabel", Label<ResourceRelatedLabel>(go.transform, "GuaranteedResource"));
        // The widget's array of guaranteed character labels is given just one label.
        Services.Set(widget, "_guaranteedCharacterLabels", new[] { Label<RarityRelatedLabel>(go.transform, "GuaranteedCharacter") });
        Services.Set(widget, "_totalAmountLabel", Label<RarityRelatedLabel>(go.transform, "Characters"));
        Services.Set(widget, "_featuredImage", Scenes.Child(go.transform, "Featured").AddComponent<Image>());
      }
    }

    public static void Register(List<MenuModel> table)
    {
      table.Add(new MenuModel { menuName = Loading, sceneName = PopupsScene });
      table.Add(new MenuModel { menuName = GachaPrize, sceneName = PopupsScene });
      SceneManager.AddBuilder(PopupsScene, () =>
      {
        var menus = UIScenes.MenuScene();
        // Sorting orders 50 and 40 put the loading popup above the prize menu, and both above the
        // Shop (10) and the confirmation (20).
        var loading = UIScenes.Menu<LoadingPopup>(menus, Loading, 50);
        loading.descriptionLabel = Text(loading.transform, "Description");
        var prizes = UIScenes.Menu<GachaPrizeMenu>(menus, GachaPrize, 40);
        prizes.prizeLabels = new ResourceRelatedLabel[3];
        // With three slots, this makes children Prize0, Prize1 and Prize2.
        for (int i = 0; i < prizes.prizeLabels.Length; i++) prizes.prizeLabels[i] = Label<ResourceRelatedLabel>(prizes.transform, "Prize" + i);
        Scenes.Child(prizes.transform, "CloseButton").AddComponent<Button>().onClick.AddListener(prizes.Hide);
      });
    }

    static TextMeshProUGUI Text(Transform parent, string name)
    {
      return Scenes.Child(parent, name).AddComponent<TextMeshProUGUI>();
    }

    /// <summary>A resource label (or a rarity label, with its rarity's text): its icon and its amount.</summary>
    internal static T Label<T>(Transform parent, string name) where T : Component
    {
      // Each label gets Icon and Amount children; a rarity label also gets a Rarity child.
      var go = Scenes.Child(parent, name);
      var label = go.AddComponent<T>();
      Services.Set(label, "_resourceIcon", Scenes.Child(go.transform, "Icon").AddComponent<Image>());
      Services.Set(label, "_amountLabel", Text(go.transform, "Amount"));
      // The type check lets one helper build both kinds. A ResourceRelatedLabel is left with only
      // its icon and amount.
      if (label is RarityRelatedLabel) Services.Set(label, "_rarityLabel", Text(go.transform, "Rarity"));
      return label;
    }
  }
}
