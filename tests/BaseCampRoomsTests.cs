using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Game;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.States.MainScene;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using Menus = Zaltanix.Host.BaseCampScenes;

namespace ZaltanixTests
{
  public class BaseCampRoomsTests
  {
    static BaseCampController Camp;

    /// <summary>Boots into the main scene and waits for the player's camp to be shown.</summary>
    static BaseCampController EnterCamp()
    {
      Game.Boot();
      Engine.StepUntil(() => (Camp = Object.FindObjectOfType<BaseCampController>()) != null && Camp.View.Model != null && UI.Provider != null);
      return Camp;
    }

    static T Menu<T>(string name) where T : Component
    {
      Engine.StepUntil(() => UI.Provider.IsMenuLoaded(name));
      Engine.Steps(5);
      return UI.Provider.GetMenuNow<T>(name);
    }

    static void Press(Component menu, string button) { menu.transform.Find(button).GetComponent<Button>().Press(); Engine.Steps(5); }

    static void Build(string template)
    {
      var states = Camp.View.statesController;
      states.states.OfType<BuildingState>().Single().RoomToBuild = UI.Container.Resolve<GameStaticModel>().GetRoom(template);
      states.ChangeState("Building");
    }

    /// <summary>Entering the main scene shows the player's rooms at their cells with their improvements,
    /// a door at each side of the rooms' bottom row (one between neighbours), in management mode.</summary>
    [Fact]
    public void EnteringTheMainSceneShowsThePlayersRoomsWithTheirImprovementsAndDoors()
    {
      var camp = EnterCamp();
      var headquarters = camp.GetRoomInBaseById("headquarters-player1");
      Assert.Equal(camp.View.mouseToGrid.ConvertToWorldPosition(0, 3), headquarters.transform.position);
      Assert.Equal(new[] { "walls" }, headquarters.RoomImprovementViews.Select(v => v.Model.TemplateId));
      Assert.True(headquarters.RoomImprovementViews[0].gameObject.activeSelf);
      Assert.Equal(camp.View.mouseToGrid.ConvertToWorldPosition(2, 3), camp.GetRoomInBaseById("warehouse-player1").transform.position);
      Assert.Equal(3, camp.BaseDoorsSystem.DoorsCount);
      Assert.Equal("Management", camp.View.statesController.CurrentStateId);
    }

    /// <summary>Choosing a room in the build menu places it at the first free cell with the builder; saving it goes on to its
    /// improvements, and saving them builds the room (its building started and paid, in the warehouse).</summary>
    [Fact]
    public void AChosenRoomIsPlacedThenBuiltWhenItsImprovementsAreSaved()
    {
      var camp = EnterCamp();
      var user = Object.FindObjectOfType<UserController>();
      UI.Provider.GetMenu<BuildMenu>(Menus.BuildMenuName, m => m.Show(false));
      Press(Menu<BuildMenu>(Menus.BuildMenuName), "orchard");
      var menu = Menu<BuildingMenu>(Menus.BuildingMenuName);
      Assert.False(Menu<BuildMenu>(Menus.BuildMenuName).IsVisible);
      var placeholder = camp.GetRoom(camp.View.Model, 4, 3);
      Assert.Equal("orchard", placeholder.Template.id);
      Assert.Same(placeholder, UI.Container.Resolve<RoomBuilderController>().View.EditedRoomView.Model);
      Press(menu, "SaveButton");
      Assert.Equal("EditImprovements", camp.View.statesController.CurrentStateId);

      Press(Menu<EditImprovementsMenu>(Menus.EditImprovementsMenuName), "SaveButton");
      Assert.Equal("Management", camp.View.statesController.CurrentStateId);
      var room = camp.GetRoom(camp.View.Model, 4, 3);
      Assert.NotSame(placeholder, room);
      Assert.Same(room, UI.Container.Resolve<IWarehouse<RoomModel>>().Find(room.Id));
      Assert.True(room.Building.IsBuilding);
      Assert.Equal(450, user.GetResourceAmount("supplies"));
      Assert.IsType<Zaltanix.Zombies.Views.Rooms.OrchardView>(camp.GetRoomInBaseById(room.Id));
    }
  
    /// <summary>Cancelling drops the placed room and its view, nothing paid; a room with no place in the
    /// camp leaves it in management mode; a placed room whose improvements are cancelled is not built.</summary>
    [Fact]
    public void CancellingDropsThePlacedRoomAndARoomWithNoPlaceIsNotPlaced()
    {
      var camp = EnterCamp();
      Build("warehouse");
      var placeholder = camp.GetRoom(camp.View.Model, 4, 3);
      Assert.NotNull(camp.GetRoomInBaseById(placeholder.Id));
      Press(Menu<BuildingMenu>(Menus.BuildingMenuName), "CancelButton");
      Assert.Equal("Management", camp.View.statesController.CurrentStateId);
      Assert.Null(camp.GetRoom(camp.View.Model, 4, 3));
      Assert.Null(UI.Container.Resolve<RoomController>().FindView(placeholder));
      Assert.Equal(300, Object.FindObjectOfType<UserController>().GetResourceAmount("materials"));

      camp.View.statesController.states.OfType<BuildingState>().Single().RoomToBuild = new RoomStaticModel { id = "hall", width = 13, height = 1 };
      camp.View.statesController.ChangeState("Building");
      Assert.Equal("Management", camp.View.statesController.CurrentStateId);
      Assert.Equal(2, camp.View.Model.Count());

      Build("orchard");
      Press(Menu<BuildingMenu>(Menus.BuildingMenuName), "SaveButton");
      Press(Menu<EditImprovementsMenu>(Menus.EditImprovementsMenuName), "CancelButton");
      Assert.Equal("Management", camp.View.statesController.CurrentStateId);
      Assert.Equal(2, camp.View.Model.Count());
      Assert.Equal(500, Object.FindObjectOfType<UserController>().GetResourceAmount("supplies"));
    }
  
    /// <summary>A new gadget is placed in the room's first free cell, selected, with the room's sector markers
    /// (four a cell); saving it pays it and keeps it in the room, with the view of its kind.</summary>
    [Fact]
    public void ANewGadgetIsPlacedInAFreeCellAndSavedIntoTheRoom()
    {
      var camp = EnterCamp();
      var warehouse = UI.Container.Resolve<IWarehouse<RoomModel>>().Find("warehouse-player1");
      var state = camp.View.statesController.states.OfType<BuildImprovementsState>().Single();
      state.RoomToEdit = warehouse;
      state.TargetGadget = "materialCrate";
      camp.View.statesController.ChangeState("BuildImprovements");
      var menu = Menu<BuildImprovementsMenu>(Menus.BuildImprovementsMenuName);
      var view = camp.GetRoomInBaseById(warehouse.Id);
      var crate = view.RoomImprovementViews.Single(v => v.Model.TemplateId == "materialCrate");
      Assert.IsType<MaterialCrateImprovementView>(crate);
      Assert.True(crate.IsSelected && ((MaterialCrateImprovementView)crate).CrateObj.activeSelf);
      Assert.Equal(new[] { 0, 0 }, new[] { crate.Model.X, crate.Model.Y });
      Assert.Equal(8, view.GetComponentsInChildren<Transform>().Count(t => t.name.StartsWith("Transform")));

      Press(menu, "SaveButton");
      Assert.Equal("Management", camp.View.statesController.CurrentStateId);
      Assert.Equal(280, Object.FindObjectOfType<UserController>().GetResourceAmount("materials"));
      Assert.Contains(crate.Model, warehouse.Improvements);
      Assert.Same(crate.Model, warehouse.GetImprovement(0, 0));
      Assert.False(view.mouseToGrid.gameObject.activeSelf);
    }
  
    static void Drag(Vector3 from, Vector3 to)
    {
      Input.mousePosition = Camera.main.WorldToScreenPoint(from);
      Input.Press(0);
      Engine.Steps(2);
      Input.mousePosition = Camera.main.WorldToScreenPoint(to);
      Engine.Steps(2);
      Input.Release(0);
      Engine.Steps(3);
    }

    static void Edit(RoomModel room, string gadget)
    {
      var state = Camp.View.statesController.states.OfType<EditImprovementsState>().Single();
      state.RoomToEdit = room;
      state.TargetGadget = gadget;
      Camp.View.statesController.ChangeState("EditImprovements");
    }

    /// <summary>Editing a room's gadgets: the chosen one is lifted and dragged cell by cell; saving keeps it
    /// where it was dropped, cancelling puts it back; the camp goes back to the state it came from.</summary>
    [Fact]
    public void AnEditedGadgetMovesOnSaveAndGoesBackOnCancel()
    {
      var camp = EnterCamp();
      var headquarters = UI.Container.Resolve<IWarehouse<RoomModel>>().Find("headquarters-player1");
      var origin = camp.View.mouseToGrid.ConvertToWorldPosition(0, 3) + new Vector3(2, 1.5f, 0);
      Edit(headquarters, "walls");
      var menu = Menu<EditImprovementsMenu>(Menus.EditImprovementsMenuName);
      var walls = camp.GetRoomInBaseById(headquarters.Id).RoomImprovementViews.Single();
      Assert.True(walls.IsSelected);
      Drag(origin, origin + new Vector3(4, 0, 0));
      Press(menu, "SaveButton");
      Assert.Equal("Management", camp.View.statesController.CurrentStateId);
      Assert.Same(walls.Model, headquarters.GetImprovement(1, 0));
      Assert.Null(headquarters.GetImprovement(0, 0));

      Edit(headquarters, "walls");
      Drag(origin + new Vector3(4, 0, 0), origin);
      Press(menu, "CancelButton");
      Assert.Same(walls.Model, headquarters.GetImprovement(1, 0));
      Assert.Equal(new[] { 1, 0 }, new[] { walls.Model.X, walls.Model.Y });
    }
  
    static string Text(Component parent, string path) { return parent.transform.Find(path).GetComponent<TextMeshProUGUI>().text; }

    /// <summary>A room's contextual widget offers its next level for resources (after a confirmation, with a
    /// free worker) and then, while it is built, to finish it now for premium.</summary>
    [Fact]
    public void TheRoomWidgetUpgradesARoomThenFinishesItForPremium()
    {
      var camp = EnterCamp();
      var user = Object.FindObjectOfType<UserController>();
      var warehouse = UI.Container.Resolve<IWarehouse<RoomModel>>().Find("warehouse-player1");
      var widget = GameObject.Find("UI").transform.Find("ContextualRoomWidget").GetComponent<Zaltanix.Zombies.UI.Widgets.ContextualRoomWidget>();
      widget.Show(warehouse, true);
      Engine.Steps(2);
      Assert.Equal(new[] { "Warehouse", "Level 1", "200", "30" },
        new[] { Text(widget, "RoomName"), Text(widget, "RoomLevel"), Text(widget, "ResourcesOffer/Price"), Text(widget, "PremiumOffer/Price") });
      var confirmation = UI.Provider.GetMenuNow<Zaltanix.Zombies.UI.Menus.ConfirmationPopup>(Zaltanix.Host.UIScenes.Confirmation);
      Press(widget, "ResourcesOffer");
      Assert.True(confirmation.IsVisible);
      Press(confirmation, "AcceptButton");
      Assert.Equal(100, user.GetResourceAmount("materials"));
      Assert.True(warehouse.Building.IsBuilding);
      Assert.False(widget.transform.Find("ResourcesOffer").gameObject.activeSelf);
      Assert.Equal(new[] { "10", "Finish now" }, new[] { Text(widget, "PremiumOffer/Price"), Text(widget, "PremiumOffer/Title") });
      Press(widget, "PremiumOffer");
      Press(confirmation, "AcceptButton");
      Assert.Equal(40, user.GetResourceAmount("gems"));
      Assert.False(warehouse.Building.IsBuilding);
      Assert.Equal("Level 2", Text(widget, "RoomLevel"));
    }
  
    /// <summary>The free builder offer counts down on the server's second ticks from the end of the guided
    /// tutorial, turns claimable when its hour is over, and a tap claims it from the server.</summary>
    [Fact]
    public void TheFreeBuilderOfferCountsDownOnServerTicksAndIsClaimed()
    {
      var login = Newtonsoft.Json.Linq.JObject.Parse(ServerHelpers.Shipped("login"));
      login["user"]["tutorialFinishTime"] = 1000;
      ServerHelpers.WithData(() =>
      {
        EnterCamp();
        var clock = ServerHelpers.Container.Resolve<zaltanix.coreserver.controllers.ServerTimeController>();
        var widget = GameObject.Find("UI").transform.Find("FreeBuilderWidget");
        clock.SetServerTime(1000 + 1800);
        Engine.Steps(40);
        var animator = widget.GetComponent<Animator>();
        Assert.True(animator.GetBool("IsVisible"));
        Assert.Equal(new[] { "Free builder in", "29:59" }, new[] { Text(widget, "Title"), Text(widget, "TimeLeft") });
        Assert.Equal(0.5f, widget.Find("Progress").GetComponent<Slider>().value, 2);
        clock.SetServerTime(1000 + 3600);
        Engine.Steps(40);
        Assert.Equal("Claim your free builder!", Text(widget, "Title"));
        Assert.False(widget.Find("TimeLeft").gameObject.activeSelf);
        Press(widget, "Background");
        Assert.True(Engine.StepUntil(() => Zaltanix.Host.Server.Instance.Received.Any(r => r.Key == "claimFreeBuilder")));
        Engine.Steps(40);
        Assert.False(animator.GetBool("IsVisible"));
      }, "login", login.ToString());
    }
  
    /// <summary>The build harness: entered by the kernel, it checks every placement rule on fresh camps and
    /// passes; its task shows the camp the harness's UI builds on.</summary>
    [Fact]
    public void TheBuildHarnessChecksThePlacementRulesAndShowsItsCamp()
    {
      EnterCamp();
      IntegrationTest.Passed = null;
      ServerHelpers.Container.Resolve<zaltanix.kernel.Kernel>().EnterScene(Menus.TestSceneModel(Menus.TestBuildScene));
      Engine.StepUntil(() => IntegrationTest.Passed.HasValue);
      Assert.True(IntegrationTest.Passed, IntegrationTest.Message);
      var camp = Object.FindObjectOfType<BaseCampController>().View.Model;
      Assert.Equal(new[] { "test_basecamp_data", "12", "6" }, new[] { camp.Id, camp.Width.ToString(), camp.Height.ToString() });
    }

    /// <summary>The base camp test task, entered by the kernel: it sets the frame rate, makes its 12 by 6 camp and
    /// completes, so the scene is entered.</summary>
    [Fact]
    public void TheBaseCampTestTaskRunsAsTheKernelEntersItsScene()
    {
      EnterCamp();
      Application.targetFrameRate = 30;
      ServerHelpers.Container.Resolve<zaltanix.kernel.Kernel>().EnterScene(Menus.TestSceneModel(Menus.TestBaseCampScene));
      Assert.True(Engine.StepUntil(() => Object.FindObjectOfType<BuildBaseCampTestTask>() != null && Object.FindObjectOfType<BuildBaseCampTestTask>().isCompleted));
      Assert.Equal(60, Application.targetFrameRate);
      Assert.True(GameObject.Find("TestBaseCampSceneController/EnterTasks").GetComponent<zaltanix.taskmanager.TaskManager>().bootCompleted);
    }
  
    static bool Overlay(string pool) { return GameObject.Find("BaseCamp/" + pool + "/orchard").GetComponent<Zaltanix.Core.Game.Utils.Pools.ObjectPool>().pooledElements[0].sceneObject.activeSelf; }

    /// <summary>The placed room is dragged cell by cell over the camp: where it would float it shows red and
    /// cannot be saved; back on the ground it shows green again.</summary>
    [Fact]
    public void APlacedRoomShowsRedWhereItCannotStandAndIsNotSavedThere()
    {
      var camp = EnterCamp();
      Build("orchard");
      var menu = Menu<BuildingMenu>(Menus.BuildingMenuName);
      var placeholder = camp.GetRoom(camp.View.Model, 4, 3);
      Assert.True(Overlay("GreenOverlays") && !Overlay("RedOverlays"));
      var ground = camp.View.mouseToGrid.ConvertToWorldPosition(4, 3) + new Vector3(1, 1, 0);
      Drag(ground, ground + new Vector3(0, 6, 0));
      Assert.Same(placeholder, camp.GetRoom(camp.View.Model, 4, 5));
      Assert.True(Overlay("RedOverlays") && !Overlay("GreenOverlays"));
      Press(menu, "SaveButton");
      Assert.Equal("Building", camp.View.statesController.CurrentStateId);

      Drag(ground + new Vector3(0, 6, 0), ground);
      Assert.Same(placeholder, camp.GetRoom(camp.View.Model, 4, 3));
      Assert.True(Overlay("GreenOverlays") && !Overlay("RedOverlays"));
    }
  
    /// <summary>A new gadget cancelled leaves the room as it was: no gadget in its slots or cells, no view, nothing paid.</summary>
    [Fact]
    public void ACancelledNewGadgetLeavesTheRoomAsItWas()
    {
      var camp = EnterCamp();
      var warehouse = UI.Container.Resolve<IWarehouse<RoomModel>>().Find("warehouse-player1");
      var state = camp.View.statesController.states.OfType<BuildImprovementsState>().Single();
      state.RoomToEdit = warehouse;
      state.TargetGadget = "materialCrate";
      camp.View.statesController.ChangeState("BuildImprovements");
      Press(Menu<BuildImprovementsMenu>(Menus.BuildImprovementsMenuName), "CancelButton");
      Assert.Equal("Management", camp.View.statesController.CurrentStateId);
      Assert.All(warehouse.Improvements, Assert.Null);
      Assert.Null(warehouse.GetImprovement(0, 0));
      Assert.Empty(camp.GetRoomInBaseById(warehouse.Id).RoomImprovementViews);
      Assert.Equal(300, Object.FindObjectOfType<UserController>().GetResourceAmount("materials"));
    }

    /// <summary>A cannon in the player's headquarters shows as a trap: its view, facing left, with its AI's tree
    /// running and armed with the cannon's figures, not looking until the battle makes it visible.</summary>
    [Fact]
    public void ACannonShowsInItsRoomAsATrapWithItsAttackReady()
    {
      var login = Newtonsoft.Json.Linq.JObject.Parse(ServerHelpers.Shipped("login"));
      login["player"]["roomImprovements"]["imp2"] = Newtonsoft.Json.Linq.JObject.Parse(
        "{ 'id': 'imp2', 'templateId': 'cannon', 'level': 0, 'roomId': 'headquarters-player1', 'index': 1, 'x': 1, 'orientation': 'Left' }");
      ServerHelpers.WithData(() =>
      {
        var camp = EnterCamp();
        var cannon = camp.GetRoomInBaseById("headquarters-player1").RoomImprovementViews.OfType<CannonImprovementView>().Single();
        Assert.True(cannon.gameObject.activeSelf);
        Assert.Equal(Zaltanix.Zombies.Model.Rooms.Improvements.ERoomImprovementType.Trap, cannon.Model.Type);
        Assert.Equal(camp.View.mouseToGrid.ConvertToWorldPosition(1, 3).x + 2, cannon.transform.position.x);
        Assert.True(cannon.AiController.BehaviorTree.IsRunning);
        Assert.Equal(6f, ((BehaviorDesigner.Runtime.SharedFloat)cannon.AiController.BehaviorTree.GetVariable("AttackRange")).Value);
        Assert.False(cannon.AiController.IsAttacking || cannon.SightLogic.IsLooking() || cannon.IsVisible);
        Assert.False(Game.Logged("NULL"));
      }, "login", login.ToString());
    }
  }
}
