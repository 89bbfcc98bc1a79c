/*
 * Checks the menu provider, the menu controller, the popup backdrop, the UI tasks and the
 * localised labels of a booted game. GetMenu loads a menu's scene on demand, moves the menu under
 * the provider's uiContainer and unloads that scene, while GetMenuNow returns only what is already
 * loaded. Game events sent through Program.Run and UI tasks built by RunTasks drive the menus.
 * Most assertions need engine steps between an action and its effect, because loading and
 * animations take frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zaltanix.Host;
using zaltanix.input;
using zaltanix.taskmanager;
using zaltanix.ui;

namespace ZaltanixTests
{
  public class UITests
  {
    [Fact]
    public void AMenuIsLoadedOnDemandOnceMovedUnderTheContainerAndItsSceneUnloaded()
    {
      Game.Boot();
      var provider = UI.Provider;
      int loads = 0;
      // Counts loads of the scene that holds both popups, to prove that one load serves all three
      // requests.
      Action<Scene, LoadSceneMode> count = (s, m) => { if (s.name == "UI_BaseCampPopups") loads++; };
      SceneManager.sceneLoaded += count;
      try
      {
        var got = new List<BasicMenu>();
        // Two requests for the same menu and one for another menu of the same scene, all made
        // before a frame passes.
        provider.GetMenu<BasicMenu>(BaseCampScenes.BuyResources, got.Add);
        provider.GetMenu<BasicMenu>(BaseCampScenes.BuyResources, got.Add);
        provider.GetMenu<BasicMenu>(BaseCampScenes.BuyPremium, got.Add);
        Assert.True(provider.IsMenuLoading(BaseCampScenes.BuyResources));
        Assert.False(provider.IsMenuLoaded(BaseCampScenes.BuyResources));

        // One scene load delivers both menus. Both callbacks for BuyResources get the same
        // instance, each menu is reparented under uiContainer, and the source scene is unloaded.
        Engine.StepUntil(() => got.Count == 3);
        Assert.Equal(1, loads);
        Assert.Same(got[0], got[1]);
        Assert.Equal(BaseCampScenes.BuyPremium, got[2].name);
        Assert.Same(provider.uiContainer, got[0].transform.parent);
        Assert.Same(provider.uiContainer, got[2].transform.parent);
        Assert.False(SceneManager.GetSceneByName("UI_BaseCampPopups").isLoaded);
        Assert.False(provider.IsMenuLoading(BaseCampScenes.BuyResources));
        Assert.True(provider.IsMenuLoaded(BaseCampScenes.BuyResources));
        Assert.Same(got[0], provider.GetMenuNow<BasicMenu>(BaseCampScenes.BuyResources));

        // A loaded menu is handed over at once, without another load.
        BasicMenu now = null;
        // An already loaded menu is handed over synchronously, so now is set before any step.
        provider.GetMenu<BasicMenu>(BaseCampScenes.BuyResources, m => now = m);
        Assert.Same(got[0], now);
        Engine.Steps(5);
        Assert.Equal(1, loads);

        // UnloadAll needs one step. Afterwards both menus report unloaded and their objects are
        // gone.
        provider.UnloadAll();
        Engine.Step();
        Assert.False(provider.IsMenuLoaded(BaseCampScenes.BuyResources));
        Assert.Null(provider.GetMenuNow<BasicMenu>(BaseCampScenes.BuyPremium));
        Assert.Null(GameObject.Find(BaseCampScenes.BuyResources));
      }
      finally { SceneManager.sceneLoaded -= count; }
    }

    [Fact]
    public void AnUnknownMenuNameFailsBecauseUISettingsHasNoSceneForIt()
    {
      Game.Boot();
      // For an unknown name, GetMenuNow returns null while GetMenu and IsMenuLoading throw
      // NullReferenceException.
      Assert.Null(UI.Provider.GetMenuNow<BasicMenu>("Nope"));
      Assert.Throws<NullReferenceException>(() => UI.Provider.GetMenu<BasicMenu>("Nope"));
      Assert.Throws<NullReferenceException>(() => UI.Provider.IsMenuLoading("Nope"));
    }

    [Fact]
    public void TheBootShowsTheMainMenuThroughTheMainScenesEnterTasks()
    {
      Game.Boot();
      Engine.Steps(10);
      var main = UI.Provider.GetMenuNow<BasicMenu>(UIScenes.MainMenu);
      Assert.NotNull(main);
      Assert.True(main.IsVisible);
      // Program.Dump lists the menu indented in the hierarchy and again in its visible-UI line.
      Assert.Contains("    UI_MainMenu", Program.Dump());
      Assert.Contains("visible UI: UI_MainMenu", Program.Dump());
    }

    [Fact]
    public void GameEventsOpenAPopupOrAMainMenuAndUnloadAll()
    {
      Game.Boot();
      Engine.Steps(10);
      var main = UI.Provider.GetMenuNow<BasicMenu>(UIScenes.MainMenu);
      // A menu other than a popup takes the main menu's place, its cards shown; "M_Arenas_X" names Arenas too.
      Program.Run("send UI OnGameEvent M_Arenas_X");
      Engine.Steps(10);
      Assert.True(UI.Provider.GetMenuNow<BasicMenu>(UIScenes.Arenas).IsVisible);
      // Two ArenaUIView cards are expected once the Arenas menu is shown.
      Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Zaltanix.Zombies.Views.Arenas.ArenaUIView>().Length);
      Assert.False(main.IsVisible);

      Program.Run("send UI OnGameEvent M_Shop");
      Engine.Steps(10);
      var shop = UI.Provider.GetMenuNow<PopupMenu>(UIScenes.Shop);
      Assert.True(shop.IsVisible);
      // A popup opened over a menu becomes the top of the controller's popup stack.
      Assert.Same(shop, UI.Menus.PeekTopPopup());

      // The Unload event drops the loaded menus, the main menu included, after one step.
      Program.Run("send UI OnGameEvent Unload");
      Engine.Step();
      Assert.False(UI.Provider.IsMenuLoaded(UIScenes.Arenas));
      Assert.False(UI.Provider.IsMenuLoaded(UIScenes.MainMenu));
    }

    [Fact]
    public void ThePopupBackdropSitsUnderTheTopPopupAndAClickOnItClosesThatPopup()
    {
      Game.Boot();
      var shop = UI.Load<PopupMenu>(UIScenes.Shop);
      var confirmation = UI.Provider.GetMenuNow<PopupMenu>(UIScenes.Confirmation);
      var backdrop = UI.Backdrop;
      var click = backdrop.GetComponent<Button>();

      shop.Show();
      confirmation.Show();
      Assert.Same(confirmation, UI.Menus.PeekTopPopup());
      Assert.True(backdrop.IsVisible);
      // The backdrop's canvas order follows the top popup: 19 under the confirmation, and 9 under
      // the shop once the confirmation closes.
      Assert.Equal(19, backdrop.canvas.sortingOrder);

      // The click only counts from the frame after the backdrop moved.
      click.Press();
      // The first press comes in the same frame as the move, so the confirmation stays open.
      Assert.True(confirmation.IsVisible);
      Engine.Step();
      click.Press();
      Assert.False(confirmation.IsVisible);
      Assert.Same(shop, UI.Menus.PeekTopPopup());
      Assert.Equal(9, backdrop.canvas.sortingOrder);

      Engine.Steps(5);
      // The shop's own close button empties the popup stack and hides the backdrop.
      Program.Run("click CloseButton");
      Engine.Steps(5);
      Assert.False(shop.IsVisible);
      Assert.Null(UI.Menus.PeekTopPopup());
      Assert.False(backdrop.IsVisible);
    }

    [Fact]
    public void TheBackButtonClosesTheTopPopupUnlessInputIsFiltered()
    {
      Game.Boot();
      var shop = UI.Load<PopupMenu>(UIScenes.Shop);
      shop.Show();
      Engine.Steps(5);
      var filter = UnityEngine.Object.FindObjectOfType<FilteredInputModule>();

      // With the filter on, neither the back command nor a backdrop press closes the popup.
      filter.isFilterEnabled = true;
      Program.Run("back");
      UI.Backdrop.GetComponent<Button>().Press();
      Assert.True(shop.IsVisible);

      filter.isFilterEnabled = false;
      // With the filter off, back closes the shop and leaves no popup on the stack.
      Program.Run("back");
      Assert.False(shop.IsVisible);
      Assert.Null(UI.Menus.PeekTopPopup());
    }

    [Fact]
    public void UITasksShowAndHideMenusAndElementsAndComplete()
    {
      Game.Boot();
      Engine.Steps(10);
      var main = UI.Provider.GetMenuNow<BasicMenu>(UIScenes.MainMenu);

      // The first non-popup menu to arrive becomes the main menu; popups are only shown.
      var show = RunTasks(root =>
      {
        // Shop is a popup and Arenas is a menu, so Arenas replaces the main menu and the shop sits
        // on top. Confirmation was never shown and stays hidden.
        root.AddComponent<TaskShowMenus>().menuNames = new[] { UIScenes.Shop, UIScenes.Arenas };
        root.AddComponent<TaskHideMenus>().menuNames = new[] { UIScenes.Confirmation };
      });
      // bootCompleted is already true right after StartTasks, so these tasks complete within that
      // call.
      Assert.True(show.bootCompleted);
      Engine.Steps(10);
      var arenas = UI.Provider.GetMenuNow<BasicMenu>(UIScenes.Arenas);
      Assert.True(arenas.IsVisible);
      Assert.False(main.IsVisible);
      Assert.Same(UI.Provider.GetMenuNow<PopupMenu>(UIScenes.Shop), UI.Menus.PeekTopPopup());
      Assert.False(UI.Provider.GetMenuNow<PopupMenu>(UIScenes.Confirmation).IsVisible);

      Assert.True(RunTasks(root =>
      {
        var hide = root.AddComponent<TaskHideUIElements>();
        hide.elementNames = new[] { UIScenes.Arenas };
        // Instant actions apply at once, so visibility is checked with no stepping.
        hide.isInstantAction = true;
        var showElements = root.AddComponent<TaskShowUIElements>();
        showElements.elementNames = new[] { UIScenes.MainMenu, "LoadingScreen" };
        showElements.isInstantAction = true;
      }).bootCompleted);
      Assert.False(arenas.IsVisible);
      Assert.True(main.IsVisible);

      // Hiding all keeps the loading screen and the splash screen.
      new GameObject("SplashScreen").AddComponent<UIElement>();
      // The new SplashScreen element gets one step to register before hide-all runs.
      Engine.Step();
      Assert.True(RunTasks(root => root.AddComponent<TaskHideAllUIElements>()).bootCompleted);
      Assert.Equal(new[] { "LoadingScreen", "SplashScreen" }, UIManager.GetVisibleUIElementElementNames().OrderBy(n => n));
    }

    /// <summary>
    /// Records the order in which Menu calls its four hooks.
    /// </summary>
    public class RecordingMenu : Zaltanix.Zombies.UI.Menus.Menu
    {
      public List<string> calls = new List<string>();
      protected override void InitializeMenu() { calls.Add("initialize"); }
      protected override void ShowMenu() { calls.Add("show"); }
      protected override void HideMenu() { calls.Add("hide"); }
      protected override void CleanMenu() { calls.Add("clean"); }
    }

    [Fact]
    public void AGameMenuIsCleanedOnlyOnceItsHideAnimationHasFinished()
    {
      Game.Boot();
      var go = new GameObject("Recording");
      go.AddComponent<UIElement>();
      var menu = go.AddComponent<RecordingMenu>();
      Engine.Step();
      // Without animation, Hide calls HideMenu at once, but CleanMenu comes only after
      // animationFrames + 1 steps.
      menu.Initialize();
      menu.Show(false);
      menu.Hide(false);
      Assert.Equal(new[] { "initialize", "show", "hide" }, menu.calls);
      Assert.False(menu.IsVisible);
      Engine.Steps(UIElement.animationFrames + 1);
      Assert.Equal("clean", menu.calls.Last());

      // Shown and hidden again: cleaned once more, not twice.
      menu.Show(true);
      menu.Hide(true);
      Assert.Equal(2, menu.calls.Count(c => c == "clean"));
      Engine.Steps(UIElement.animationFrames + 1);
      Assert.Equal(2, menu.calls.Count(c => c == "clean"));
    }

    /// <summary>A task list created as the scene's container creates prefabs, then run.</summary>
    static TaskManager RunTasks(Action<GameObject> tasks)
    {
      // The tasks are added to the prefab before instantiation, so the container injects the copy.
      // The returned manager is the copy, not the prefab.
      var prefab = Assets.Prefab("Tasks");
      var manager = prefab.AddComponent<TaskManager>();
      tasks(prefab);
      manager = UI.Container.InstantiatePrefab(prefab).GetComponent<TaskManager>();
      // One engine step passes between instantiation and StartTasks.
      Engine.Step();
      manager.StartTasks();
      return manager;
    }

    [Fact]
    public void ALocalisedLabelShowsTheTextOfItsKeyAndFollowsTheLanguage()
    {
      Game.Boot();
      Program.Run("send UI OnGameEvent M_Shop");
      Program.Run("frames 10");
      var shop = UI.Provider.GetMenuNow<PopupMenu>(UIScenes.Shop);
      var label = shop.transform.Find("CloseButton/Label").GetComponent<TextLocalize>();
      var text = label.GetComponent<TextMeshProUGUI>();
      Assert.Equal("Cancel", text.text);
      Assert.Contains("Label \"Cancel\"", Program.Dump());
      // The language is global, so finally switches it back to English for later tests.
      try
      {
        Language.SwitchLanguage(LanguageCode.ES);
        Assert.Equal("Cancelar", text.text);

        // In Spanish the label follows its new key. An unknown sheet shows the key itself, and an
        // empty key gives empty text.
        label.sheet = "UI";
        label.key = "UI_ACCEPT";
        label.Localize();
        Assert.Equal("Aceptar", text.text);
        label.sheet = "Nope";
        label.Localize();
        Assert.Equal("UI_ACCEPT", text.text);
        label.key = "";
        label.Localize();
        Assert.Equal("", text.text);
      }
      finally { Language.SwitchLanguage(LanguageCode.EN); }
    }
  }
}
