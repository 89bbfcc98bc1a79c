// The store's part of the UI: the game's confirmation popup on the UI_ConfirmationPopup menu, the
// loading popup and the gacha prize menu in their menu scene, and the labels they show.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using zaltanix.ui;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.UI.Widgets;

namespace Zaltanix.Host
{
  public static class StoreScenes
  {
    public const string Loading = "UI_LoadingPopup", GachaPrize = "UI_GachaPrizeMenu";
    const string PopupsScene = "UI_GamePopups";

    /// <summary>The game's confirmation popup beside the core popup of the same menu.</summary>
    public static void AddConfirmation(Transform menu)
    {
      var popup = menu.gameObject.AddComponent<ConfirmationPopup>();
      popup.canvas = menu.GetComponent<Canvas>();
      popup.descriptionLabel = Text(menu, "Description");
      popup.acceptLabel = menu.Find("AcceptButton/Label").GetComponent<TextMeshProUGUI>();
      menu.Find("AcceptButton").GetComponent<Button>().onClick.AddListener(popup.OnAcceptButtonClicked);
      var cancel = Scenes.Child(menu, "CancelButton");
      cancel.AddComponent<Button>().onClick.AddListener(popup.OnCancelButtonClicked);
      popup.cancelLabel = Text(cancel.transform, "Label");
      popup.cancelButton = cancel;
      popup.resourceLabel = Label(menu, "Cost");
    }

    public static void Register(List<MenuModel> table)
    {
      table.Add(new MenuModel { menuName = Loading, sceneName = PopupsScene });
      table.Add(new MenuModel { menuName = GachaPrize, sceneName = PopupsScene });
      SceneManager.AddBuilder(PopupsScene, () =>
      {
        var menus = UIScenes.MenuScene();
        var loading = UIScenes.Menu<LoadingPopup>(menus, Loading, 50);
        loading.descriptionLabel = Text(loading.transform, "Description");
        var prizes = UIScenes.Menu<GachaPrizeMenu>(menus, GachaPrize, 40);
        prizes.prizeLabels = new ResourceRelatedLabel[3];
        for (int i = 0; i < prizes.prizeLabels.Length; i++) prizes.prizeLabels[i] = Label(prizes.transform, "Prize" + i);
      });
    }

    static TextMeshProUGUI Text(Transform parent, string name)
    {
      return Scenes.Child(parent, name).AddComponent<TextMeshProUGUI>();
    }

    /// <summary>A resource label: its icon and its amount.</summary>
    internal static ResourceRelatedLabel Label(Transform parent, string name)
    {
      var go = Scenes.Child(parent, name);
      var label = go.AddComponent<ResourceRelatedLabel>();
      Services.Set(label, "_resourceIcon", Scenes.Child(go.transform, "Icon").AddComponent<Image>());
      Services.Set(label, "_amountLabel", Text(go.transform, "Amount"));
      return label;
    }
  }
}
