using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using zaltanix.buildings;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.Resources;
using Zaltanix.Zombies.Controllers.Rooms.Connections;
using Zaltanix.Zombies.Model.Rooms.Connections;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.Views.Rooms;
using Zaltanix.Zombies.Views.Rooms.Connections;

namespace ZaltanixTests
{
  public class BaseCampTests
  {
    static ResourcesController Gate;
    static UserController User;

    /// <summary>Boots into the main scene, where the base camp's resources controller lives.</summary>
    static void EnterBaseCamp()
    {
      Game.Boot();
      Engine.StepUntil(() => Object.FindObjectOfType<ResourcesController>() != null && UI.Provider != null);
      Gate = Object.FindObjectOfType<ResourcesController>();
      User = Object.FindObjectOfType<UserController>();
    }

    static T Popup<T>(string name) where T : Component
    {
      Engine.StepUntil(() => UI.Provider.IsMenuLoaded(name));
      Engine.Steps(5);
      return UI.Provider.GetMenuNow<T>(name);
    }

    static string Text(Component menu, string child) { return menu.transform.Find(child).GetComponent<TextMeshProUGUI>().text; }

    static void Press(Component menu, string button) { menu.transform.Find(button).GetComponent<Button>().Press(); Engine.Steps(5); }

    /// <summary>The player's rooms, from the login data, each with its building and improvements.</summary>
    [Fact]
    public void TheMainSceneHoldsThePlayersRoomsWithTheirBuildingsAndImprovements()
    {
      EnterBaseCamp();
      var rooms = UI.Container.Resolve<IWarehouse<RoomModel>>();
      Assert.Equal(new[] { "headquarters-player1", "warehouse-player1" }, rooms.Select(r => r.Id).OrderBy(id => id));
      var headquarters = rooms.Find("headquarters-player1");
      Assert.Equal(1, headquarters.Level);
      Assert.Equal("headquarters", headquarters.Building.Template.id);
      Assert.Equal(new[] { "walls", null }, headquarters.Improvements.Select(i => i == null ? null : i.TemplateId));
      Assert.Same(UI.Container.Resolve<IWarehouse<RoomImprovement>>().Find("imp1"), headquarters.Improvements[0]);
      Assert.Equal(0, rooms.Find("warehouse-player1").Level);
    }

    static void Click(string button) { BaseCampRoomsTests.Click(button); }

    /// <summary>A room short of its cost: its button opens the buy-resources popup, which prices the shortfall in
    /// premium; buying with just that premium converts it and the room is placed.</summary>
    [Fact]
    public void ARoomShortOfItsCostSellsTheShortfallForPremium()
    {
      var login = Newtonsoft.Json.Linq.JObject.Parse(ServerHelpers.Shipped("login"));
      login["user"]["resources"]["supplies"] = 20;
      login["user"]["resources"]["gems"] = 3;
      ServerHelpers.WithData(() =>
      {
        EnterBaseCamp();
        BaseCampRoomsTests.Build("orchard");
        var popup = Popup<BuyResourcesPopup>(Zaltanix.Host.BaseCampScenes.BuyResources);
        Assert.True(popup.IsVisible);
        Assert.Equal(new[] { "30 supplies", "3 gems" }, new[] { Text(popup, "Amount"), Text(popup, "Price") });
        Click("UI_BuyResourcesPopup/BuyButton");
        Assert.Equal(new[] { 50, 0 }, new[] { User.GetResourceAmount("supplies"), User.GetResourceAmount("gems") });
        Assert.False(popup.IsVisible);
        Assert.Equal("Building", Object.FindObjectOfType<Zaltanix.Zombies.Controllers.BaseCamps.BaseCampController>().View.statesController.CurrentStateId);
      }, "login", login.ToString());
    }

    /// <summary>Short of premium, or of the premium a conversion costs, the buy-premium popup asks for
    /// what is missing; cancelling fails the request once.</summary>
    [Fact]
    public void ShortOfPremiumTheBuyPremiumPopupAsksForTheRest()
    {
      EnterBaseCamp();
      int passed = 0, failed = 0;
      Gate.CheckResource("gems", 80, () => passed++, () => failed++);
      var premium = Popup<BuyPremiumPopup>(Zaltanix.Host.BaseCampScenes.BuyPremium);
      Assert.True(premium.IsVisible);
      Assert.Equal("30", Text(premium, "Amount"));
      Press(premium, "CancelButton");
      Assert.Equal(new[] { 0, 1 }, new[] { passed, failed });

      Gate.CheckResource("materials", 1000, () => passed++, () => failed++);
      var resources = Popup<BuyResourcesPopup>(Zaltanix.Host.BaseCampScenes.BuyResources);
      Assert.Equal("70 gems", Text(resources, "Price"));
      Press(resources, "BuyButton");
      Assert.True(premium.IsVisible);
      Assert.Equal("20", Text(premium, "Amount"));
      Assert.Equal(300, User.GetResourceAmount("materials"));
      Press(premium, "CancelButton");
      Assert.Equal(new[] { 0, 2 }, new[] { passed, failed });
    }

    /// <summary>With its worker busy on a room built this session, a room's button opens the finish-room popup for that
    /// room; refusing places nothing, accepting finishes that room (its timer gone) for its premium cost and places the new one.</summary>
    [Fact]
    public void ARoomWhoseWorkerIsBusyOffersToFinishTheRoomThatHoldsIt()
    {
      EnterBaseCamp();
      var camp = Object.FindObjectOfType<Zaltanix.Zombies.Controllers.BaseCamps.BaseCampController>();
      BaseCampRoomsTests.Build("orchard");
      Click("UI_BuildingMenu/SaveButton");
      Click("UI_EditImprovementsMenu/SaveButton");
      var orchard = camp.GetRoom(camp.View.Model, 4, 3);

      BaseCampRoomsTests.Build("orchard");
      var popup = Popup<FinishRoomPopup>(Zaltanix.Host.BaseCampScenes.FinishRoom);
      Assert.True(popup.IsVisible);
      Assert.Equal("1", Text(popup, "Cost"));
      Assert.Equal("Finish the Orchard now to build the Orchard?", Text(popup, "Description"));
      Click("UI_FinishRoomPopup/RefuseButton");
      Assert.Equal("Management", camp.View.statesController.CurrentStateId);

      Click("orchard");
      var info = camp.GetRoomInBaseById(orchard.Id).transform.Find("RoomBuildingInfoView(Clone)");
      Click("UI_FinishRoomPopup/AcceptButton");
      Assert.Equal(49, User.GetResourceAmount("gems"));
      Assert.False(orchard.Building.IsBuilding);
      Assert.False(info.gameObject.activeSelf);
      Assert.Equal("Building", camp.View.statesController.CurrentStateId);

      var placeholder = UI.Container.Resolve<Zaltanix.Zombies.Controllers.Rooms.RoomBuilderController>().View.EditedRoomView.Model;
      Assert.True(UI.Container.Resolve<RoomSystem>().Build("warehouse-player1", 1, true)); // the worker is taken meanwhile
      Click("UI_BuildingMenu/SaveButton");
      Click("UI_EditImprovementsMenu/SaveButton");
      Assert.Equal(3, camp.View.Model.Count());
      Assert.Null(UI.Container.Resolve<Zaltanix.Zombies.Controllers.Rooms.RoomController>().FindView(placeholder));
    }

    /// <summary>The progress bar harness (its scene): the bar follows the average progress of the task managers
    /// running ProgressBarTestTasks, started with the scene, only ever growing, and ends full when they all finish.
    /// Then an empty list is ignored and a new list runs from empty to full, and the caller's lists stay whole.</summary>
    [Fact]
    public void TheProgressBarHarnessFillsItsBarToFull()
    {
      Game.Boot();
      UnityEngine.SceneManagement.SceneManager.LoadScene(Zaltanix.Host.BaseCampScenes.TestProgressBarScene);
      Engine.Step();
      var bar = Object.FindObjectOfType<ProgressBarController>();
      var fills = new List<float>();
      for (int i = 0; i < 1200 && bar.ProgressImage.fillAmount < 1f; i++) { Zaltanix.Host.Program.Run("frames 1"); fills.Add(bar.ProgressImage.fillAmount); }
      Assert.Contains(fills, f => f > 0.2f && f < 0.8f);
      Assert.Equal(fills.OrderBy(f => f), fills);
      Assert.Equal(1f, fills.Last());

      Engine.Steps(10);
      var manager = new GameObject("Tasks").AddComponent<zaltanix.taskmanager.TaskManager>();
      new GameObject("Task").AddComponent<ProgressBarTestTask>().transform.SetParent(manager.transform);
      manager.StartTasks();
      var again = new List<zaltanix.taskmanager.TaskManager> { manager };
      bar.StartShowingProgress(new List<zaltanix.taskmanager.TaskManager>());
      bar.StartShowingProgress(again);
      Engine.Step();
      Assert.True(bar.ProgressImage.fillAmount < 1f);
      Assert.True(Engine.StepUntil(() => bar.ProgressImage.fillAmount == 1f, 1200));
      bar.StartShowingProgress(new List<zaltanix.taskmanager.TaskManager>());
      Assert.Single(again);
    }

    /// <summary>The main scene's connection pools: a connection is shown with the piece of its kind from
    /// that kind's pool, which gets the piece back when the connection is freed.</summary>
    [Fact]
    public void AConnectionShowsThePieceOfItsKind()
    {
      EnterBaseCamp();
      var connections = UI.Container.Resolve<ConnectionController>();
      var doors = UI.Container.Resolve<DoorConnectionController>();
      var walls = UI.Container.Resolve<WallConnectionController>();
      foreach (var c in new IController[] { connections, UI.Container.Resolve<OpenConnectionController>(), doors, walls, UI.Container.Resolve<StairsConnectionController>() })
        c.Initialize();

      var door = new DoorConnection { Id = "d1" };
      var view = connections.Show(door);
      var piece = view.GetComponentInChildren<DoorConnectionView>();
      Assert.Same(door, piece.Model);
      Assert.Same(piece, doors.Find(d => d.Id == "d1"));

      Assert.True(connections.FreeView(door));
      Assert.Null(doors.Find(d => d.Id == "d1"));
      Assert.False(piece.gameObject.activeSelf);
      view = connections.Show(new WallConnection { Id = "w1" });
      Assert.NotNull(view.GetComponentInChildren<WallConnectionView>());
      Assert.Null(view.GetComponentInChildren<DoorConnectionView>());
    }
  
    /// <summary>An effect played by name plays where asked, stops after its lifetime and goes back to
    /// its pool for the next play; an unknown name plays nothing.</summary>
    [Fact]
    public void OneShotEffectsPlayByNameAndReturnToTheirPool()
    {
      EnterBaseCamp();
      var effects = UI.Container.Resolve<OneShotFXSystem>();
      var fx = effects.Play("FX_BuildRoom", new Vector3(1, 2, 3));
      Assert.True(fx.IsPlaying && fx.gameObject.activeSelf);
      Assert.Equal(new Vector3(1, 2, 3), fx.transform.position);
      Engine.StepUntil(() => !fx.IsPlaying);
      Assert.False(fx.gameObject.activeSelf);
      Assert.Same(fx, effects.Play("FX_BuildRoom", Vector3.zero));
      Assert.Null(effects.Play("FX_None", Vector3.zero));
    }

    /// <summary>Audio by category: music loops and is not cut when asked to skip while playing, a
    /// normal hero line does not cut a high-priority one, sounds overlap, unknown clips play nothing.</summary>
    [Fact]
    public void TheAudioSystemPlaysClipsOnTheChannelOfTheirCategory()
    {
      EnterBaseCamp();
      var audio = UI.Container.Resolve<Zaltanix.Core.Game.Audio.AudioSystem>();
      audio.Play("zombies_jingle_splash", Zaltanix.Core.Game.Audio.AudioSystem.ECategory.MUSIC);
      var music = audio.GetComponent<AudioSource>();
      audio.Play("zombies_music_combat", Zaltanix.Core.Game.Audio.AudioSystem.ECategory.MUSIC, 1, Zaltanix.Core.Game.Audio.AudioSystem.EPlayMode.SKIP_IF_PLAYING);
      Assert.Equal("zombies_jingle_splash", music.clip.name);
      Assert.True(music.loop);
      audio.Play("deploy_characters", Zaltanix.Core.Game.Audio.AudioSystem.ECategory.HERO, 1, Zaltanix.Core.Game.Audio.AudioSystem.EPlayMode.REPLACE, Zaltanix.Core.Game.Audio.AudioSystem.EPriority.HIGH);
      audio.Play("UI-BuildRoom", Zaltanix.Core.Game.Audio.AudioSystem.ECategory.HERO);
      var hero = audio.GetComponents<AudioSource>()[1];
      Assert.Equal("deploy_characters", hero.clip.name);
      audio.Play("UI-CountMaterials");
      audio.Play("UI-CountMaterials");
      audio.Play("no-such-clip");
      Assert.Equal(3, audio.GetComponents<AudioSource>().Length);
      Engine.Steps(200);
      Assert.True(music.isPlaying);
      Assert.False(hero.isPlaying);
      audio.Stop(Zaltanix.Core.Game.Audio.AudioSystem.ECategory.MUSIC);
      Assert.False(music.isPlaying);
    }

    /// <summary>The menus the base camp opens by name: the main menu (whose arena button the tutorial
    /// enables) and the build, building and base camp menus, which hide.</summary>
    [Fact]
    public void TheBaseCampMenusOpenByName()
    {
      EnterBaseCamp();
      var main = Popup<MainMenu>(Zaltanix.Host.UIScenes.MainMenu);
      main.arenaButton.interactable = false;
      main.EnableArenaButton();
      Assert.True(main.arenaButton.interactable);
      UI.Provider.GetMenu<BuildingMenu>(Zaltanix.Host.BaseCampScenes.BuildingMenuName, menu => menu.Show(false));
      var building = Popup<BuildingMenu>(Zaltanix.Host.BaseCampScenes.BuildingMenuName);
      Assert.True(building.IsVisible);
      Assert.NotNull(building.SaveButton);
      foreach (var name in new[] { Zaltanix.Host.BaseCampScenes.BuildMenuName, Zaltanix.Host.BaseCampScenes.BaseCampMenuName })
      {
        UI.Provider.GetMenu<Menu>(name, m => m.Show(false));
        var menu = Popup<Menu>(name);
        menu.Hide(false);
        Engine.Steps(5);
        Assert.False(menu.IsVisible);
      }
    }

    /// <summary>The main camera focuses within its box and zoom limits (or beyond when unboxed), goes
    /// back to where it was, and moves keeping its zoom.</summary>
    [Fact]
    public void TheMainCameraFocusesWithinItsBoxAndRevertsToWhereItWas()
    {
      EnterBaseCamp();
      var camera = UI.Container.ResolveId<Zaltanix.Zombies.Utils.CameraBoxedZoom>("mainCamera");
      Assert.Same(camera.Camera, Camera.main);
      var start = camera.Camera.transform.position;
      var focus = camera.FocusOnPoint(new Vector3(100, 5, 0), 1, 0.5f);
      Assert.True(Engine.StepUntil(() => focus.IsComplete()));
      Assert.Equal(new Vector3(50, 5, start.z), camera.Camera.transform.position);
      Assert.Equal(3f, camera.Camera.orthographicSize);
      camera.FocusOnPoint(new Vector3(100, 5, 0), 1, 0, true);
      Assert.Equal(100f, camera.Camera.transform.position.x);
      var back = camera.RevertToPreviousPosition();
      Assert.True(Engine.StepUntil(() => back.IsComplete()));
      Assert.Equal(new Vector3(50, 5, start.z), camera.Camera.transform.position);
      camera.MoveTo(new Vector3(0, -80, 0), 0);
      Assert.Equal(new Vector3(0, -50, start.z), camera.Camera.transform.position);
      Assert.Equal(3f, camera.Camera.orthographicSize);
    }

    class TapState : Zaltanix.Zombies.Utils.Behaviours.States.State
    {
      public readonly List<string> Heard = new List<string>();
      public Zaltanix.Zombies.Utils.Behaviours.States.StatesController Controller;
      public string NextOnExit;
      protected override void OnExit() { NextOnExit = Controller.CurrentStateId; }
      protected override void OnClickOnGrid(Zaltanix.Zombies.Utils.Input.Events.ClickOnGridEvent e) { Heard.Add("click " + e.position); }
      protected override void OnLongClickOnGrid(Zaltanix.Zombies.Utils.Input.Events.LongClickOnGridEvent e) { Heard.Add("long " + e.position); }
      protected override void OnClickOnPlane(Zaltanix.Zombies.Utils.Input.Events.ClickOnPlaneEvent e) { Heard.Add("plane"); }
    }

    static void Tap(float x, float y, int held = 2)
    {
      Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
      Input.Press(0);
      Engine.Steps(held);
      Input.Release(0);
      Engine.Steps(3);
    }

    /// <summary>Taps on a subscribed grid reach the current state as clicks on a cell, long clicks or
    /// clicks on the plane outside it; a state change updates both ids before the old state exits.</summary>
    [Fact]
    public void GridTapsReachTheCurrentStateOnly()
    {
      EnterBaseCamp();
      Engine.StepUntil(() => Object.FindObjectOfType<Zaltanix.Zombies.Controllers.BaseCamps.BaseCampController>().View.Model != null);
      Object.FindObjectOfType<Zaltanix.Zombies.Controllers.BaseCamps.BaseCampController>().View.LockNavigation();
      var grid = new GameObject("Grid").AddComponent<Zaltanix.Zombies.Utils.Input.MouseToGrid>();
      grid.width = 4; grid.height = 3;
      UI.Container.Inject(grid);
      var states = new GameObject("States").AddComponent<Zaltanix.Zombies.Utils.Behaviours.States.StatesController>();
      foreach (var id in new[] { "Management", "Building" })
      {
        var state = new GameObject(id).AddComponent<TapState>();
        state.Id = id; state.Controller = states;
        UI.Container.Inject(state);
        states.states.Add(state);
      }
      var management = (TapState)states.states[0]; var building = (TapState)states.states[1];
      states.ChangeState("Management");
      Tap(1.5f, 0.5f);
      grid.SubscribeToEvents();
      Tap(1.5f, 0.5f);
      Tap(3.5f, 2.5f, 60);
      Tap(-0.5f, 0.5f);
      Assert.Equal(new[] { "click (1.0, 0.0)", "long (3.0, 2.0)", "plane" }, management.Heard);

      states.ChangeState("Building");
      Assert.Equal("Building", management.NextOnExit);
      Assert.Equal("Management", states.PreviousStateId);
      Tap(0.5f, 0.5f);
      Assert.Equal(3, management.Heard.Count);
      Assert.Equal(new[] { "click (0.0, 0.0)" }, building.Heard);
      grid.UnsubscribeToEvents();
      Tap(0.5f, 0.5f);
      Assert.Single(building.Heard);
    }

    /// <summary>Dragging an object pressed on its cell snaps it cell by cell (plus its offset) within the
    /// area, telling each new cell and the drop; a disabled dragger does not move.</summary>
    [Fact]
    public void ADraggedObjectSnapsToTheGridWithinItsArea()
    {
      EnterBaseCamp();
      var grid = new GameObject("Grid").AddComponent<Zaltanix.Zombies.Utils.Input.MouseToGrid>();
      var crate = new GameObject("Crate");
      crate.transform.position = new Vector3(1.5f, 0.5f, 0);
      var drag = crate.AddComponent<Zaltanix.Zombies.Utils.Input.SnappedDragOverGrid>();
      drag.Initialize(grid, 0.5f, 0.5f, 4, 3);
      var cells = new List<Vector2>(); var drops = new List<Vector2>();
      drag.OnPositionChanged += cells.Add; drag.OnDragEnd += drops.Add;

      Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(1.5f, 0.5f, 0));
      Input.Press(0);
      Engine.Steps(2);
      Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(2.5f, 1.5f, 0));
      Engine.Step();
      Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(9, 9, 0));
      Engine.Step();
      Input.Release(0);
      Engine.Steps(3);
      Assert.Equal(new[] { new Vector2(2, 1), new Vector2(3, 2) }, cells);
      Assert.Equal(new[] { new Vector2(3, 2) }, drops);
      Assert.Equal(new Vector3(3.5f, 2.5f, 0), crate.transform.position);

      drag.enabled = false;
      Tap(3.5f, 2.5f);
      Assert.Single(drops);
    }
}
}
