using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.Rooms;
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

    static string Run(string line) { return Zaltanix.Host.Program.Run(line); }

    static bool Visible(string menu) { return DoozyUI.UIManager.GetVisibleUIElementElementNames().Contains(menu); }

    static string State { get { return Camp.View.statesController.CurrentStateId; } }

    /// <summary>A tap at the centre of the camp's cell (x, y).</summary>
    static void Tap(int x, int y)
    {
      var p = Camp.View.mouseToGrid.ConvertToWorldPosition(x, y) + new Vector3(2, 1.5f, 0);
      Run("touch " + p.x + " " + p.y);
      Run("frames 5");
    }

    /// <summary>The build menu's button of the template: the room is placed when it passes the gate.</summary>
    internal static void Build(string template)
    {
      Run("click BuildButton");
      Run("frames 10");
      Run("click " + template);
      Run("frames 10");
    }

    internal static void Click(string button) { Run("click " + button); Run("frames 5"); }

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

    /// <summary>The main menu's build button, a room's button, then saving the placed room and its improvements builds it
    /// where it was placed (paid, in the warehouse, its time left shown on it) and brings the main menu back; when its time is
    /// up it is finished, a level up, and its worker free for the next room.</summary>
    [Fact]
    public void TheBuildButtonPlacesAChosenRoomThatSavingBuildsWithItsTimer()
    {
      var camp = EnterCamp();
      var user = Object.FindObjectOfType<UserController>();
      Build("orchard");
      Assert.False(Visible(Menus.BuildMenuName) || Visible(Zaltanix.Host.UIScenes.MainMenu));
      var placeholder = camp.GetRoom(camp.View.Model, 4, 3);
      Assert.Equal("orchard", placeholder.Template.id);
      Assert.Same(placeholder, UI.Container.Resolve<RoomBuilderController>().View.EditedRoomView.Model);
      Click("UI_BuildingMenu/SaveButton");
      Assert.Equal("EditImprovements", State);

      Click("UI_EditImprovementsMenu/SaveButton");
      Assert.Equal("Management", State);
      Assert.True(Visible(Zaltanix.Host.UIScenes.MainMenu));
      var room = camp.GetRoom(camp.View.Model, 4, 3);
      Assert.NotSame(placeholder, room);
      Assert.Same(room, UI.Container.Resolve<IWarehouse<RoomModel>>().Find(room.Id));
      Assert.True(room.Building.IsBuilding);
      Assert.Equal(450, user.GetResourceAmount("supplies"));
      var view = camp.GetRoomInBaseById(room.Id);
      Assert.IsType<Zaltanix.Zombies.Views.Rooms.OrchardView>(view);
      Assert.Equal("1:00", Text(view, "RoomBuildingInfoView(Clone)/RemainingTime"));

      Run("frames 1000");
      Run("touch 60 30");
      Run("frames 900");
      Tap(4, 3);
      Assert.Equal("Level 1", Text(GameObject.Find("UI").transform.Find("ContextualRoomWidget"), "RoomLevel"));
      Build("orchard");
      Assert.False(Visible(Menus.FinishRoom));
      Assert.Equal("Building", State);
    }

    /// <summary>A room with no place in a fresh session leaves the camp in management with its main menu; cancelling a
    /// placed room, or its improvements, drops it and its view, nothing paid.</summary>
    [Fact]
    public void ARoomWithNoPlaceOrCancelledLeavesNoRoomBehind()
    {
      var login = Newtonsoft.Json.Linq.JObject.Parse(ServerHelpers.Shipped("login"));
      login["staticData"]["rooms"]["orchard"]["width"] = 13;
      ServerHelpers.WithData(() =>
      {
        var camp = EnterCamp();
        Build("orchard");
        Assert.Equal("Management", State);
        Assert.True(Visible(Zaltanix.Host.UIScenes.MainMenu));
        Assert.False(Visible(Menus.BuildingMenuName));

        Build("warehouse");
        var placeholder = camp.GetRoom(camp.View.Model, 4, 3);
        Click("UI_BuildingMenu/CancelButton");
        Assert.Equal("Management", State);
        Assert.Null(camp.GetRoom(camp.View.Model, 4, 3));
        Assert.Null(UI.Container.Resolve<RoomController>().FindView(placeholder));

        Build("warehouse");
        Click("UI_BuildingMenu/SaveButton");
        Click("UI_EditImprovementsMenu/CancelButton");
        Assert.Equal("Management", State);
        Assert.Equal(2, camp.View.Model.Count());
        Assert.Equal(300, Object.FindObjectOfType<UserController>().GetResourceAmount("materials"));
      }, "login", login.ToString());
    }

    static void Drag(Vector3 from, Vector3 to) { Run("drag " + from.x + " " + from.y + " " + to.x + " " + to.y); Run("frames 2"); }

    /// <summary>A tap on a room, then its widget's Modify, shows the room's info; a tap on a free cell of the room places the
    /// first gadget of its template it lacks, selected, with the room's sector markers (four a cell); saving pays it and
    /// keeps it, back in the room's info, also with another gadget tapped meanwhile; a tap outside the room goes back to
    /// management.</summary>
    [Fact]
    public void ModifyPlacesANewGadgetInTheRoomAndSavesIt()
    {
      var camp = EnterCamp();
      var warehouse = UI.Container.Resolve<IWarehouse<RoomModel>>().Find("warehouse-player1");
      Tap(2, 3);
      Click("ModifyButton");
      Assert.Equal("RoomInfo", State);
      Assert.Equal("Warehouse", Text(camp.transform, "RoomInfoOverlayController/RoomInfoOverlay/RoomName"));
      Tap(3, 3);
      Assert.True(Visible(Menus.BuildImprovementsMenuName));
      var view = camp.GetRoomInBaseById(warehouse.Id);
      var walls = view.RoomImprovementViews.Single();
      Assert.Equal("walls", walls.Model.TemplateId);
      Assert.True(walls.IsSelected);
      Assert.Equal(new[] { 0, 0 }, new[] { walls.Model.X, walls.Model.Y });
      Assert.Equal(8, view.GetComponentsInChildren<Transform>().Count(t => t.name.StartsWith("Transform")));

      Click("UI_BuildImprovementsMenu/SaveButton");
      Assert.Equal("RoomInfo", State);
      Assert.Equal(290, Object.FindObjectOfType<UserController>().GetResourceAmount("materials"));
      Assert.Same(walls.Model, warehouse.GetImprovement(0, 0));
      Assert.False(view.mouseToGrid.gameObject.activeSelf);

      Tap(3, 3);
      Assert.IsType<MaterialCrateImprovementView>(view.RoomImprovementViews.Single(v => v.Model.TemplateId == "materialCrate"));
      // The walls tapped while the crate is placed, then saved: both are in their cells.
      Tap(2, 3);
      Click("UI_BuildImprovementsMenu/SaveButton");
      Assert.Equal(new[] { "walls", "materialCrate" }, new[] { warehouse.GetImprovement(0, 0)?.TemplateId, warehouse.GetImprovement(1, 0)?.TemplateId });
      Tap(8, 3);
      Assert.Equal("Management", State);
    }

    /// <summary>Modify, then a tap on a gadget lifts it to be dragged cell by cell; saving keeps it where it was dropped,
    /// and a later drop where it cannot stand sends it back there; cancelling puts it back; a new gadget dropped on a
    /// taken cell goes back to its own, in the room's grid, and the gadget it was dropped on stays; two gadgets taken in turn
    /// are both saved; one dragged into the cell another left, then cancelled, leaves each in its own cell.</summary>
    [Fact]
    public void ATappedGadgetMovesOnSaveGoesBackOnCancelAndNotOntoATakenCell()
    {
      var camp = EnterCamp();
      var headquarters = UI.Container.Resolve<IWarehouse<RoomModel>>().Find("headquarters-player1");
      var origin = camp.View.mouseToGrid.ConvertToWorldPosition(0, 3) + new Vector3(2, 1.5f, 0);
      Tap(0, 3);
      Click("ModifyButton");
      Tap(0, 3);
      var walls = camp.GetRoomInBaseById(headquarters.Id).RoomImprovementViews.Single();
      Assert.True(walls.IsSelected);
      Drag(origin, origin + new Vector3(4, 0, 0));
      Click("UI_EditImprovementsMenu/SaveButton");
      Assert.Equal("RoomInfo", State);
      Assert.Same(walls.Model, headquarters.GetImprovement(1, 0));
      Assert.Null(headquarters.GetImprovement(0, 0));

      Tap(1, 3);
      Drag(origin + new Vector3(4, 0, 0), origin + new Vector3(4, 3, 0));
      Click("UI_EditImprovementsMenu/SaveButton");
      Assert.Same(walls.Model, headquarters.GetImprovement(1, 0));
      Assert.Equal(origin.x + 4, walls.transform.position.x);

      Tap(1, 3);
      Drag(origin + new Vector3(4, 0, 0), origin);
      Click("UI_EditImprovementsMenu/CancelButton");
      Assert.Same(walls.Model, headquarters.GetImprovement(1, 0));
      Assert.Equal(new[] { 1, 0 }, new[] { walls.Model.X, walls.Model.Y });

      Tap(0, 4);
      var cannon = camp.GetRoomInBaseById(headquarters.Id).RoomImprovementViews.Single(v => v.Model.TemplateId == "cannon");
      Drag(origin, origin + new Vector3(4, 0, 0));
      Click("UI_BuildImprovementsMenu/SaveButton");
      Assert.Same(cannon.Model, headquarters.GetImprovement(0, 0));
      Assert.Same(walls.Model, headquarters.GetImprovement(1, 0));
      Assert.Equal(origin.x, cannon.transform.position.x);

      // The cannon taken, then the walls: saving keeps both in their cells.
      Tap(0, 3);
      Tap(1, 3);
      Click("UI_EditImprovementsMenu/SaveButton");
      Assert.Equal(new[] { cannon.Model, walls.Model }, new[] { headquarters.GetImprovement(0, 0), headquarters.GetImprovement(1, 0) });

      // In a room three cells wide: the walls moved to the free cell, the cannon dragged into the walls' first cell, then
      // cancelled: each is back in its own cell.
      var login = Newtonsoft.Json.Linq.JObject.Parse(ServerHelpers.Shipped("login"));
      login["staticData"]["rooms"]["headquarters"]["width"] = 3;
      login["player"]["rooms"]["warehouse-player1"]["x"] = 3;
      login["player"]["roomImprovements"]["imp2"] = Newtonsoft.Json.Linq.JObject.Parse(
        "{ 'id': 'imp2', 'templateId': 'cannon', 'level': 0, 'roomId': 'headquarters-player1', 'index': 1, 'x': 1 }");
      ServerHelpers.WithData(() =>
      {
        EnterCamp();
        var room = UI.Container.Resolve<IWarehouse<RoomModel>>().Find("headquarters-player1");
        Tap(0, 3);
        Click("ModifyButton");
        Tap(0, 3);
        Drag(origin, origin + new Vector3(8, 0, 0));
        Tap(1, 3);
        Drag(origin + new Vector3(4, 0, 0), origin);
        Click("UI_EditImprovementsMenu/CancelButton");
        Assert.Equal(new[] { "walls", "cannon", null }, Enumerable.Range(0, 3).Select(x => room.GetImprovement(x, 0)?.TemplateId));
      }, "login", login.ToString());
    }

    static string Text(Component parent, string path) { return parent.transform.Find(path).GetComponent<TextMeshProUGUI>().text; }

    /// <summary>A tap on a room shows its widget: its next level for resources (after a confirmation, with a free worker),
    /// its time left shown on the room; then, while it is built, to finish it now for premium, which ends the timer;
    /// then a room's upgrade is offered as such.</summary>
    [Fact]
    public void ATappedRoomsWidgetUpgradesItThenFinishesItForPremium()
    {
      var camp = EnterCamp();
      var user = Object.FindObjectOfType<UserController>();
      var warehouse = UI.Container.Resolve<IWarehouse<RoomModel>>().Find("warehouse-player1");
      var widget = GameObject.Find("UI").transform.Find("ContextualRoomWidget");
      Tap(2, 3);
      Assert.Equal(new[] { "Warehouse", "Level 1", "200", "30" },
        new[] { Text(widget, "RoomName"), Text(widget, "RoomLevel"), Text(widget, "ResourcesOffer/Price"), Text(widget, "PremiumOffer/Price") });
      Click("ResourcesOffer");
      Click("UI_ConfirmationPopup/AcceptButton");
      Assert.Equal(100, user.GetResourceAmount("materials"));
      Assert.True(warehouse.Building.IsBuilding);
      var view = camp.GetRoomInBaseById(warehouse.Id);
      var info = view.transform.Find("RoomBuildingInfoView(Clone)");
      Assert.Equal("10:00", Text(info, "RemainingTime"));
      Assert.Equal("2x1(Clone)", info.Find("BuildingAssetPivot").GetChild(0).name);
      Assert.False(widget.Find("ResourcesOffer").gameObject.activeSelf);
      Assert.Equal(new[] { "10", "Finish now" }, new[] { Text(widget, "PremiumOffer/Price"), Text(widget, "PremiumOffer/Title") });
      Click("PremiumOffer");
      Click("UI_ConfirmationPopup/AcceptButton");
      Assert.Equal(40, user.GetResourceAmount("gems"));
      Assert.False(warehouse.Building.IsBuilding);
      Assert.Equal("Level 2", Text(widget, "RoomLevel"));
      Assert.False(info.gameObject.activeSelf);
      Tap(0, 3);
      Assert.Equal(new[] { "Headquarters", "Upgrade now" }, new[] { Text(widget, "RoomName"), Text(widget, "PremiumOffer/Title") });
    }

    /// <summary>A new gadget cancelled, or one the player cannot pay, leaves the room as it was: no gadget in its slots or
    /// cells, no view, nothing paid.</summary>
    [Fact]
    public void ANewGadgetCancelledOrUnpaidLeavesTheRoomAsItWas()
    {
      var login = Newtonsoft.Json.Linq.JObject.Parse(ServerHelpers.Shipped("login"));
      login["user"]["resources"]["materials"] = 5;
      ServerHelpers.WithData(() =>
      {
        var camp = EnterCamp();
        var warehouse = UI.Container.Resolve<IWarehouse<RoomModel>>().Find("warehouse-player1");
        Tap(2, 3);
        Click("ModifyButton");
        foreach (var button in new[] { "CancelButton", "SaveButton" })
        {
          Tap(2, 3);
          Click("UI_BuildImprovementsMenu/" + button);
          Assert.Equal("RoomInfo", State);
          Assert.All(warehouse.Improvements, Assert.Null);
          Assert.Null(warehouse.GetImprovement(0, 0));
          Assert.Empty(camp.GetRoomInBaseById(warehouse.Id).RoomImprovementViews);
          Assert.Equal(5, Object.FindObjectOfType<UserController>().GetResourceAmount("materials"));
        }
      }, "login", login.ToString());
    }
  
    /// <summary>The shipped player finished the guided tutorial long ago: the free builder offer shows claimable and a tap
    /// claims it from the server. Finished lately, the offer counts down its hour on the server's second ticks.</summary>
    [Fact]
    public void TheFreeBuilderOfferCountsDownOnServerTicksAndIsClaimed()
    {
      EnterCamp();
      var widget = GameObject.Find("UI").transform.Find("FreeBuilderWidget");
      Run("frames 40");
      Assert.True(widget.GetComponent<Animator>().GetBool("IsVisible"));
      Assert.Equal("Claim your free builder!", Text(widget, "Title"));
      Click("FreeBuilderWidget/Background");
      Assert.True(Engine.StepUntil(() => Zaltanix.Host.Server.Instance.Received.Any(r => r.Key == "claimFreeBuilder")));
      Run("frames 40");
      Assert.False(widget.GetComponent<Animator>().GetBool("IsVisible"));

      var login = Newtonsoft.Json.Linq.JObject.Parse(ServerHelpers.Shipped("login"));
      login["user"]["tutorialFinishTime"] = 1000;
      ServerHelpers.WithData(() =>
      {
        EnterCamp();
        var clock = ServerHelpers.Container.Resolve<zaltanix.coreserver.controllers.ServerTimeController>();
        widget = GameObject.Find("UI").transform.Find("FreeBuilderWidget");
        clock.SetServerTime(1000 + 1800);
        Engine.Steps(40);
        Assert.True(widget.GetComponent<Animator>().GetBool("IsVisible"));
        Assert.Equal(new[] { "Free builder in", "29:59" }, new[] { Text(widget, "Title"), Text(widget, "TimeLeft") });
        Assert.Equal(0.5f, widget.Find("Progress").GetComponent<Slider>().value, 2);
        clock.SetServerTime(1000 + 3600);
        Engine.Steps(40);
        Assert.Equal("Claim your free builder!", Text(widget, "Title"));
        Assert.False(widget.Find("TimeLeft").gameObject.activeSelf);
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
      var placeholder = camp.GetRoom(camp.View.Model, 4, 3);
      Assert.True(Overlay("GreenOverlays") && !Overlay("RedOverlays"));
      var ground = camp.View.mouseToGrid.ConvertToWorldPosition(4, 3) + new Vector3(1, 1, 0);
      Drag(ground, ground + new Vector3(0, 6, 0));
      Assert.Same(placeholder, camp.GetRoom(camp.View.Model, 4, 5));
      Assert.True(Overlay("RedOverlays") && !Overlay("GreenOverlays"));
      Assert.Same(UI.Container.Resolve<RoomBuilderController>().View.transform, GameObject.Find("BaseCamp/RedOverlays/orchard").GetComponent<Zaltanix.Core.Game.Utils.Pools.ObjectPool>().pooledElements[0].sceneObject.transform.parent);
      Click("UI_BuildingMenu/SaveButton");
      Assert.Equal("Building", camp.View.statesController.CurrentStateId);

      Drag(ground + new Vector3(0, 6, 0), ground);
      Assert.Same(placeholder, camp.GetRoom(camp.View.Model, 4, 3));
      Assert.True(Overlay("GreenOverlays") && !Overlay("RedOverlays"));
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
