// The UI part of the scenes: the project-wide UI installer, the UI of each scene (its canvas, menu
// container, popup backdrop, EventSystem and MenuProvider) and the additive menu scenes that UISettings
// names, each holding its menus under one parent as MenuProvider expects.
using System.Collections.Generic;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using zaltanix.input;
using zaltanix.ui;

namespace Zaltanix.Host
{
  public static class UIScenes
  {
    /// <summary>The menus. Only names without '_' can be opened by a game event ("M_Arenas").</summary>
    public const string MainMenu = "UI_MainMenu", Arenas = "Arenas", Shop = "Shop", Confirmation = "UI_ConfirmationPopup";
    const string Contract = "UI";

    /// <summary>The menu table of the UISettings asset: menu name, then the scene that holds it.</summary>
    public static List<MenuModel> Table()
    {
      return new List<MenuModel>
      {
        new MenuModel { menuName = MainMenu, sceneName = "UI_MainMenu" },
        new MenuModel { menuName = Arenas, sceneName = "UI_Arenas" },
        new MenuModel { menuName = Shop, sceneName = "UI_Popups" },
        new MenuModel { menuName = Confirmation, sceneName = "UI_Popups" },
      };
    }

    public static void Register()
    {
      SceneManager.AddBuilder("UI_MainMenu", () => BaseCampScenes.MainMenu(Menu<Zaltanix.Zombies.UI.Menus.MainMenu>(MenuScene(), MainMenu, 0)));
      SceneManager.AddBuilder("UI_Arenas", ArenasScenes.BuildMenu);
      SceneManager.AddBuilder("UI_Popups", () =>
      {
        var menus = MenuScene();
        Popup(menus, Shop, 10, "CloseButton", "UI_CANCEL");
        StoreScenes.AddGachaShop(menus.Find(Shop));
        Popup(menus, Confirmation, 20, "AcceptButton", "UI_ACCEPT");
        StoreScenes.AddConfirmation(menus.Find(Confirmation));
      });
    }

    /// <summary>The project's UI installer with the UISettings asset and the MenuController.</summary>
    public static MonoInstaller ProjectInstaller(GameObject root)
    {
      var installer = root.AddComponent<DIUIInstaller>();
      installer.settings = ScriptableObject.CreateInstance<UISettings>();
      installer.settings.menus = Table();
      BaseCampScenes.Register(installer.settings.menus);
      StoreScenes.Register(installer.settings.menus);
      ChatScenes.Register(installer.settings.menus);
      BattleScenes.Register(installer.settings.menus);
      installer.menuController = Scenes.Child(root.transform, "MenuController").AddComponent<MenuController>();
      return installer;
    }

    /// <summary>A scene's UI: menus are moved under UI/Menus; the scene's container is the menu scenes' parent.</summary>
    public static void AddSceneUI(SceneContext context)
    {
      context.ContractNames.Add(Contract);
      var ui = new GameObject("UI");
      ui.AddComponent<Canvas>();
      ui.AddComponent<CanvasScaler>();
      var provider = ui.AddComponent<MenuProvider>();
      provider.uiContainer = Scenes.Child(ui.transform, "Menus").transform;

      var backdrop = Scenes.Child(ui.transform, "PopupBackground");
      var element = backdrop.AddComponent<UIElement>();
      element.startHidden = true;
      var background = backdrop.AddComponent<PopupBackground>();
      background.canvas = backdrop.AddComponent<Canvas>();
      element.onOutAnimationsStart.AddListener(background.OnPopupBackgroundOutAnimationStart);
      backdrop.AddComponent<Button>().onClick.AddListener(background.OnButtonClick);

      var events = new GameObject("EventSystem");
      events.AddComponent<EventSystem>();
      var installer = context.gameObject.AddComponent<DISceneUIInstaller>();
      installer.menuProvider = provider;
      installer.popupBackground = background;
      installer.inputModule = events.AddComponent<FilteredInputModule>();
      context.Installers.Add(installer);
    }

    /// <summary>A menu scene: its context, child of the loaded scene's, and the parent of its menus, which
    /// start hidden until their caller shows them.</summary>
    internal static Transform MenuScene()
    {
      new GameObject("SceneContext").AddComponent<SceneContext>().ParentContractNames.Add(Contract);
      return new GameObject("Menus").transform;
    }

    internal static T Menu<T>(Transform parent, string name, int sortingOrder) where T : BasicMenu
    {
      var go = Scenes.Child(parent, name);
      go.AddComponent<UIElement>().startHidden = true;
      var menu = go.AddComponent<T>();
      menu.canvas = go.AddComponent<Canvas>();
      menu.canvas.sortingOrder = sortingOrder;
      Label(go.transform, "Title", name, null);
      return menu;
    }

    /// <summary>A popup with one button that closes it; the popup joins the stack as its show animation starts.</summary>
    static void Popup(Transform parent, string name, int sortingOrder, string button, string key)
    {
      var popup = Menu<PopupMenu>(parent, name, sortingOrder);
      var element = popup.GetComponent<UIElement>();
      element.onInAnimationsStart.AddListener(popup.OnPopupInAnimationStart);
      element.onOutAnimationsStart.AddListener(popup.OnPopupOutAnimationStart);
      var go = Scenes.Child(popup.transform, button);
      go.AddComponent<Button>().onClick.AddListener(popup.Hide);
      Label(go.transform, "Label", "", key);
    }

    /// <summary>A label; with a key, TextLocalize gives it the key's text.</summary>
    internal static void Label(Transform parent, string name, string text, string key)
    {
      var go = Scenes.Child(parent, name);
      go.AddComponent<TextMeshProUGUI>().text = text;
      if (key != null) go.AddComponent<TextLocalize>().key = key;
    }
  }
}
