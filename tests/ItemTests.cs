/*
 * Checks ItemSystem's craft, move or swap, remove and improve operations against the player model,
 * the inventories and the test server's answers. Each operation returns an ErrorCodes value at
 * once and changes local state. A couple of engine steps let the server answer, and a disagreement
 * or a server error comes out as a SyncErrorEvent, which Record collects. Refused operations must
 * leave resources and items as they were.
 */
using UnityEngine;
using Xunit;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Kernel;
using zaltanix;
using zaltanix.corebase;
using zaltanix.corebase.user;
using static ZaltanixTests.ServerHelpers;

namespace ZaltanixTests
{
  public class ItemTests
  {
    /// <summary>
    /// Looks an inventory up by id in the warehouse.
    /// </summary>
    static Inventory Inventory(string id) { return Container.Resolve<IWarehouse<Inventory>>().Find(id); }

    [Fact]
    public void CraftMoveSwapRemoveAndImproveAgreeWithTheServer()
    {
      Game.Boot();
      var items = Container.Resolve<ItemSystem>();
      var player = Container.ResolveId<IGameDynamicModel>("localplayer");
      var errors = Record<SyncErrorEvent>();
      var backpack = Inventory("inv1");

      // A knife costs 2 scrap and 10 supplies: scrap goes from 10 to 8 and supplies from 500 to
      // 490, and the knife lands in slot 3.
      Assert.Equal(ErrorCodes.ItemsNone, items.CraftItem("knife", backpack));
      Engine.Steps(2);
      var knife = backpack.GetItemBySlotPosition(3);
      Assert.Equal("knife", knife.TemplateId);
      // The inventory item's Data is the same object the player model holds.
      Assert.Same(knife.Data, player.GetItem(knife.Id));
      Assert.Equal(8, backpack.GetitemByTemplate("scrap").Quantity);
      Assert.Equal(490, Container.Resolve<UserController>().GetResourceAmount("supplies"));

      Assert.Equal(ErrorCodes.ItemsNone, items.MoveOrSwap("inv1", 3, "inv2", 0));
      Engine.Steps(2);
      Assert.Equal(knife.Id, player.GetInventory("inv2").GetSlotByPosition(0).itemId);
      // An emptied slot is the shared NullSlot.
      Assert.Same(Slot.NullSlot, player.GetInventory("inv1").GetSlotByPosition(3));

      // The swap inside inv1 trades i1 and i2 between slots 0 and 1.
      Assert.Equal(ErrorCodes.ItemsNone, items.MoveOrSwap("inv1", 0, "inv1", 1));
      Engine.Steps(2);
      Assert.Equal("i2", player.GetInventory("inv1").GetSlotByPosition(0).itemId);
      Assert.Equal("i1", player.GetInventory("inv1").GetSlotByPosition(1).itemId);

      // After the swap, slot 0 holds i2, so removing 3 takes it from 8 to 5.
      Assert.Equal(ErrorCodes.ItemsNone, items.Remove("inv1", 0, 3));
      Engine.Steps(2);
      Assert.Equal(5, player.GetItem("i2").quantity);

      // Improving i1 to level 2 uses 2 scrap (5 to 3), and the change is seen before any step
      // runs.
      Assert.Equal(ErrorCodes.ItemsNone, items.ImproveItem("i1", backpack));
      Assert.Equal(2, player.GetItem("i1").level);
      Assert.Equal(3, player.GetItem("i2").quantity);

      Engine.Steps(2);
      Assert.Empty(errors);
    }

    [Fact]
    public void OperationsRefusedBeforeAnythingChanges()
    {
      Game.Boot();
      var items = Container.Resolve<ItemSystem>();
      // Each call fails on a different check: an unknown inventory, the empty slot 3, 11 taken
      // from a stack of 10, an unknown item, an uncraftable template, and an inventory with no
      // scrap.
      Assert.Equal(ErrorCodes.InventoryInvalidInstanceId, items.MoveOrSwap("nope", 0, "inv2", 0));
      Assert.Equal(ErrorCodes.InventoryInvalidSlot, items.MoveOrSwap("inv1", 3, "inv1", 0));
      Assert.Equal(ErrorCodes.ItemsNoQuantity, items.Remove("inv1", 1, 11));
      Assert.Equal(ErrorCodes.ItemsInvalidInstanceId, items.ImproveItem("nope", Inventory("inv1")));
      Assert.Equal(ErrorCodes.ItemsInvalidOperation, items.CraftItem("scrap", Inventory("inv1")));
      Assert.Equal(ErrorCodes.ItemsSourceItemNotFound, items.CraftItem("knife", Inventory("inv2")));
      Container.Resolve<UserController>().SpendResource("supplies", 495);
      // 500 minus 495 leaves 5 supplies, below the craft's 10, and i2 keeps all 10 scrap.
      Assert.Equal(ErrorCodes.ItemsCraftingNotEnoughResources, items.CraftItem("knife", Inventory("inv1")));
      Assert.Equal(10, Container.ResolveId<IGameDynamicModel>("localplayer").GetItem("i2").quantity);

      // The backpack's last free slot taken, a craft with no room for its item takes nothing.
      Container.Resolve<UserController>().AddResourceAmount("supplies", 100);
      // 5 plus 100 gives 105 supplies; the first craft fills slot 3, and the second finds no room,
      // so supplies end at 95 and scrap at 8, one craft's worth.
      Assert.Equal(ErrorCodes.ItemsNone, items.CraftItem("knife", Inventory("inv1")));
      Assert.Equal(ErrorCodes.InventoryInvalidSlot, items.CraftItem("knife", Inventory("inv1")));
      Assert.Equal(95, Container.Resolve<UserController>().GetResourceAmount("supplies"));
      Assert.Equal(8, Container.ResolveId<IGameDynamicModel>("localplayer").GetItem("i2").quantity);
    }

    [Fact]
    public void AStateThatDiffersFromTheAnswerOrAServerErrorRaisesSyncError()
    {
      WithData(() =>
      {
        Game.Boot();
        var errors = Record<SyncErrorEvent>();
        var player = Container.ResolveId<IGameDynamicModel>("localplayer");
        Assert.Equal(ErrorCodes.ItemsNone, Container.Resolve<ItemSystem>().Remove("inv1", 1, 3));
        // The quantity is changed before the answer arrives, so the answer disagrees and the event
        // carries code 0.
        player.GetItem("i2").quantity = 1;
        Engine.Step();
        Assert.Equal(0, ((SyncErrorEvent)Assert.Single(errors)).errorCode);

        Engine.Steps(60);
        // Recording starts again so that only the move's error is counted.
        errors = Record<SyncErrorEvent>();
        Container.Resolve<ItemSystem>().MoveOrSwap("inv1", 0, "inv2", 0);
        Engine.Step();
        // The scripted errorCode 9 reaches the event as it is.
        Assert.Equal(9, ((SyncErrorEvent)Assert.Single(errors)).errorCode);
      }, "login", Shipped("login"), "InventoryService/Move", "{ \"errorCode\": 9 }");

      // A craft that empties the first of two stacks of its material agrees with the server.
      var login = Newtonsoft.Json.Linq.JObject.Parse(Shipped("login"));
      // i2 is cut to 2 scrap and a second stack i4 of 5 scrap goes into slot 2, so the knife's 2
      // scrap empty i2 and i4 stays at 5.
      login["player"]["items"]["i2"]["quantity"] = 2;
      login["player"]["items"]["i4"] = Newtonsoft.Json.Linq.JObject.Parse("{ 'id': 'i4', 'templateId': 'scrap', 'level': 1, 'quantity': 5, 'inventory': 'inv1' }");
      login["player"]["inventories"]["inv1"]["slots"][2]["itemId"] = "i4";
      WithData(() =>
      {
        Game.Boot();
        var errors = Record<SyncErrorEvent>();
        Assert.Equal(ErrorCodes.ItemsNone, Container.Resolve<ItemSystem>().CraftItem("knife", Inventory("inv1")));
        Engine.Steps(2);
        Assert.Empty(errors);
        // Emptying a stack must not log an exception.
        Assert.False(Game.Logged("Exception"));
        Assert.Equal(5, Container.ResolveId<IGameDynamicModel>("localplayer").GetItem("i4").quantity);
      }, "login", login.ToString());
    }
  }
}
