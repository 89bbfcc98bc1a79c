/*
 * Applies item operations for the local player (crafting, moving or swapping slot contents,
 * removing quantity and improving items) by checking them against local state, changing that state
 * at once and then sending a matching server call. Each public operation returns an ErrorCodes
 * value as soon as the local change is made, without waiting for the server. Before the call it
 * captures what the server's result should leave behind, such as item ids per slot, remaining
 * quantities, resource amount or level. The call's success callback passes these to a Validate
 * method, which re-reads the item warehouse or the local player's dynamic model. A failed call, or
 * a success whose state no longer matches, is reported only by publishing a SyncErrorEvent on the
 * global message bus.
 */
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Kernel;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.buildingservice;
using zaltanix.coreserver.calls.inventoryService;
using zaltanix.coreserver.calls.messagebus;
using zaltanix.coreserver.controllers;
using zaltanix.corebase.user;
using Zaltanix.Messaging;
using System.Collections.Generic;
using Zenject;

namespace zaltanix.corebase
{

    /// <summary>
    /// Public methods return ErrorCodes.ItemsNone when the local change was made and the call sent;
    /// any other code means an early check failed and no call was sent.
    /// </summary>
    public class ItemSystem
    {

        /// <summary>
        /// Holds the player's resource amounts: doCraftItem reads and charges the crafting currency
        /// here, and ValidateCraftItem compares against it afterwards.
        /// </summary>
        [Inject]
        private UserController userController;

        #region Zenject

        [Inject]
        IGameStaticModel _gameStaticModel;

        /// <summary>
        /// The local player's dynamic state; CreateNewItem checks id uniqueness and stores new item
        /// models here, and ValidateMove, ValidateSwap and ValidateRemove read slots and quantities
        /// from it rather than from the warehouses.
        /// </summary>
        [Inject(Id = "localplayer")]
        IGameDynamicModel _gameDynamicModel;

        /// <summary>
        /// Used as a factory for item models, items and the per-operation server call objects.
        /// </summary>
        [Inject]
        DiContainer _zenject;

        /// <summary>
        /// Live Item objects by id; a crafted item is registered here only once all crafting checks
        /// have passed.
        /// </summary>
        [Inject]
        IWarehouse<Item> _itemWarehouse;

        [Inject]
        IWarehouse<Inventory> _inventoryWarehouse;

        [Inject]
        IMessageBusGlobalSubscriber _messageBus;

        #endregion

        /// <summary>
        /// Supplies the Time stamp set on every outgoing call.
        /// </summary>
        [Inject]
        private ServerTimeController _serverTime;

        #region Item Functions

        /// <summary>
        /// Builds an item of the given template with quantity 1: the dynamic model gets a fresh id
        /// and is stored in the local dynamic model, then an Item is initialised from the static
        /// template and that model. The item is not added to the item warehouse here.
        /// </summary>
        private Item CreateNewItem(string templateId)
        {
            ItemDynamicModel itemDynamicModel = _zenject.Resolve<ItemDynamicModel>();
            itemDynamicModel.templateId = templateId;

            string id = string.Empty;

            // Draws ids until one is not yet used by an item in the dynamic model, so a collision
            // just costs another draw.
            do
            {
                id = RandomIdGenerator.GenerateNewId();
            }
            while (_gameDynamicModel.GetItem(id) != null);


            itemDynamicModel.id = id;
            _gameDynamicModel.SetItem(id, itemDynamicModel);

            var itemStaticTemplate = _gameStaticModel.GetItem(templateId);

            var item = _zenject.Resolve<Item>();
            item.Init(itemStaticTemplate, itemDynamicModel);
            item.Quantity = 1;

            return item;
        }

        /// <summary>
        /// Crafts using an existing item's id and template; if that id is no longer in the
        /// warehouse, FinItemValidInstance creates a new item of the same template instead.
        /// </summary>
        public int CraftItem(Item item, Inventory resorucesInventory)
        {
            return doCraftItem(item.Id, item.TemplateId, resorucesInventory);
        }

        /// <summary>
        /// Passes no id, so a new item of the template is always created.
        /// </summary>
        public int CraftItem(string templateId, Inventory resorucesInventory)
        {
            return doCraftItem(null, templateId, resorucesInventory);
        }

        /// <summary>
        /// Charges the template's crafting currency and materials from the given inventory, adds
        /// the crafted item to it, and then tells the server. The values captured for
        /// ValidateCraftItem are the resource amount after the charge, the remaining quantity of
        /// each used stack, and the item's slot.
        /// </summary>
        private int doCraftItem(string itemId, string templateId, Inventory resourcesInventory)
        {
            Item item = null;

            item = FinItemValidInstance(itemId, templateId, item);
            if (item == null) 
            {
                return ErrorCodes.ItemsInvalidInstanceId;
            }

            // Every check (instance, currency, materials, room) runs before any state changes, so
            // an early return leaves the inventory and currency untouched.
            var resourceOwned = userController.GetResourceAmount(item.GetCraftingCurrency());
            // Example: 50 owned and a cost of 20 passes; 15 owned would return
            // ItemsCraftingNotEnoughResources.
            if (resourceOwned < item.GetCraftingCost())
            {
                return ErrorCodes.ItemsCraftingNotEnoughResources;
            }

            // CraftingMaterials and CraftingAmount are read as parallel arrays: entry i of one
            // needs the amount at entry i of the other.
            string[] materialsToUse = item.Template.CraftingMaterials;
            int[] amountToUse = item.Template.CraftingAmount;

            // A first material name containing "none", in any letter case, marks the template as
            // not craftable; an empty materials array would throw here on index 0.
            if(materialsToUse[0].ToLower().Contains("none"))
            {
                return ErrorCodes.ItemsInvalidOperation;
            }

            // Check if materials to use are available

            for (int i = 0; i < materialsToUse.Length; i++)
            {
                // Only one stack per template is looked up, so each entry is checked against that
                // single stack's quantity.
                var sourceItem = resourcesInventory.GetitemByTemplate(materialsToUse[i]);
                if (sourceItem == null)
                {
                    return ErrorCodes.ItemsSourceItemNotFound;
                }
                else
                {
                    if (sourceItem.Quantity < amountToUse[i])
                    {
                        return ErrorCodes.ItemsCraftingInsufficientItems;
                    }
                }
            }

            // Room is checked before the currency and materials are taken, so a full inventory
            // fails without cost.
            if (!resourcesInventory.CanStoreItem(item))
            {
                return ErrorCodes.InventoryInvalidSlot;
            }

            int cost = item.GetCraftingCost();
            userController.AddResourceAmount(item.GetCraftingCurrency(), -cost);
            // Read back after the charge so the success callback can compare: with 50 owned and a
            // cost of 20 this is 30, and ValidateCraftItem fails if the amount is anything else by
            // then.
            int newResourceOwned = userController.GetResourceAmount(item.GetCraftingCurrency());

            // Remove materials
            Dictionary<string, int> usedMaterials = new Dictionary<string, int>();
            for (int i = 0; i < materialsToUse.Length; i++)
            {
                //find then remove the items that satisfy all requirements
                var sourceItem = resourcesInventory.GetitemByTemplate(materialsToUse[i]);
                // Example: a stack of 5 with an amount of 3 becomes 2 and 2 is recorded; with an
                // amount of 5 it becomes 0, is removed from the inventory and 0 is recorded.
                int quantityPerItem = amountToUse[i];
                sourceItem.Quantity -= quantityPerItem;

                if(sourceItem.Quantity==0)
                {
                    resourcesInventory.Remove(sourceItem);
                }

                // Keyed by stack id, so Dictionary.Add throws if two material entries resolve to
                // the same stack.
                usedMaterials.Add(sourceItem.Id, sourceItem.Quantity);
                
            }

            // The item enters the warehouse only now, so ValidateCraftItem can find it by id.
            _itemWarehouse.Register(item.Id, item);
            if (resourcesInventory.CanStoreItem(item))
            {
                resourcesInventory.AddItem(item);
            }


            // Captured after the item is added, as the slot the server result is expected to leave
            // it in.
            var slotPostion = resourcesInventory.GetSlotPostion(item);
            int timestamp = _serverTime.GetServerTimestamp();
            var call = _zenject.Resolve<CallCraftItem>();
            call.Time = timestamp;
            call.StaticItemId = item.TemplateId;
            call.DynamicItemId = item.Id;
            call.TargetInventory = resourcesInventory.Id;

            // The first callback runs when the call succeeds and re-checks the captured state; the
            // second runs on failure. Both report through SendSyncErrorEvent with the call's error
            // code.
            call.Call(
                (callObject) =>
                {
                    bool callFailed = false;

                    callFailed = !ValidateCraftItem(item.Id, usedMaterials, resourcesInventory, newResourceOwned, slotPostion);

                    if (callFailed)
                        SendSyncErrorEvent(callObject.errorCode);
                },
                (callObject) =>
                {
                    SendSyncErrorEvent(callObject.errorCode);
                });


            // Returned before the server answers; the outcome of the call only shows as a
            // SyncErrorEvent.
            return ErrorCodes.ItemsNone;
        }

        /// <summary>
        /// Looks the item up when an id is given; when there is no id, or the warehouse has no item
        /// under it, a new one of templateId is created. The item argument is only the starting
        /// value, null from doCraftItem.
        /// </summary>
        private Item FinItemValidInstance(string itemId, string templateId, Item item)
        {
            // Find the instance of the actual item
            if (itemId != null)
            {
                item = _itemWarehouse.Find(itemId);
            }

            // if there is no actual item, then it is a new one
            // create it
            if (item == null)
            {
                item = CreateNewItem(templateId);
            }

            return item;
        }

        /// <summary>
        /// True when, after the server call, the item is still registered, a stack of its template
        /// is in the inventory, the item sits at the recorded slot, the currency equals the
        /// recorded amount and each remaining material stack has its recorded quantity.
        /// </summary>
        private bool ValidateCraftItem(string itemId, Dictionary<string, int> usedMaterials, Inventory resourcesInventory,
                                        int newResourceAmount, int slotPostion)
        {
            Item item = _itemWarehouse.Find(itemId);
            if (item == null)
            {
                return false;
            }

            // This finds any stack of the template, not necessarily the crafted item itself; the
            // slot check below uses the crafted item.
            var newItem = resourcesInventory.GetitemByTemplate(item.TemplateId);
            if (newItem==null)
            {
                return false;
            }

            int serverSlotPosition = resourcesInventory.GetSlotPostion(item);
            if (serverSlotPosition != slotPostion)
            {
                return false;
            }

            if(newResourceAmount != userController.GetResourceAmount(item.GetCraftingCurrency()))
            {
                return false;
            }    


            string[] materialsToUse = item.Template.CraftingMaterials;
            for (int i = 0; i < materialsToUse.Length; i++)
            {
                var sourceItem = resourcesInventory.GetitemByTemplate(materialsToUse[i]);

                if(sourceItem!=null && usedMaterials.ContainsKey(sourceItem.Id))
                { 
                    // A material whose stack is gone is skipped, because a stack emptied by
                    // crafting was removed from the inventory; so is another stack of it.
                    if (sourceItem.Quantity != usedMaterials[sourceItem.Id])
                    {
                        return false;
                    }
                }
            }

            return true;
        }



        /// <summary>
        /// An equal inventory id (ordinal string equality) routes to Swap, otherwise to Move.
        /// </summary>
        public int MoveOrSwap(string sourceInventoryId, int sourceSlotId, string targetInventoryId, int targetSlotId)
        {
            if (sourceInventoryId == targetInventoryId)
            {
                return Swap(sourceInventoryId, sourceSlotId, targetSlotId);
            }
            else
            {
                return Move(sourceInventoryId, sourceSlotId, targetInventoryId, targetSlotId);
            }
        }

        /// <summary>
        /// Exchanges the contents of a slot in one inventory with a slot in another; if the target
        /// slot is empty the source slot ends up empty. Both the item objects and the slot-to-id
        /// records are updated before the server call, and the ids are captured so ValidateMove can
        /// check that each slot holds the other's former item.
        /// </summary>
        public int Move(string sourceInventoryId, int sourceSlotId, string targetInventoryId, int targetSlotId)
        {

            var sourceInventory = _inventoryWarehouse.Find(sourceInventoryId);

            if (sourceInventory == null)
            {
                return ErrorCodes.InventoryInvalidInstanceId;
            }

            var targetInventory = _inventoryWarehouse.Find(targetInventoryId);

            if (targetInventory == null)
            {
                return ErrorCodes.InventoryInvalidInstanceId;
            }

            //Verify if there is a source slot at the source inventory
            var sourceItem = sourceInventory.GetItemBySlotPosition(sourceSlotId);

            if (sourceItem == null)
            {
                return ErrorCodes.InventoryInvalidSlot;
            }
           
            // A stack with zero or negative quantity cannot be moved.
            if (sourceItem.Quantity <= 0)
            {
                return ErrorCodes.ItemsNoQuantity;
            }


            //Remove the source slot (move it later).
            var sourceSlot = sourceInventory.Data.GetSlotByPosition(sourceSlotId);
            // The source slot is cleared first so it can receive the target's item, which may be
            // null.
            if (sourceSlot != Slot.NullSlot)
            {
                sourceInventory.Remove(sourceSlot);
            }            



            // Store item at target
            var targerItem = targetInventory.GetItemBySlotPosition(targetSlotId);

            sourceInventory.AddItemAtSlot(sourceSlotId, targerItem);
            targetInventory.AddItemAtSlot(targetSlotId, sourceItem);

            
            string sourceItemId = sourceItem.Id;
            string targetItemId = null;
            if (targerItem != null)
                targetItemId = targerItem.Id;

            // A null targetItemId here stands for an empty slot, which ValidateMove then expects
            // to find as Slot.NullSlot.
            sourceInventory.SetOrRemoveSlot(sourceSlotId, targetItemId);
            targetInventory.SetOrRemoveSlot(targetSlotId, sourceItemId);

            int timestamp = _serverTime.GetServerTimestamp();
            var call = _zenject.Resolve<CallMove>();
            call.Time = timestamp;
            call.SourceInventoryId = sourceInventoryId;
            // Slot positions are sent as strings, e.g. 3 becomes "3".
            call.SoruceSlotID = "" + sourceSlotId;
            call.TargetInventoryId = targetInventoryId;
            call.TargetSlotID = "" + targetSlotId;

            call.Call(
                (callObject) =>
                {
                    bool callFailed = false;

                    callFailed = !ValidateMove(sourceInventoryId, sourceSlotId, targetInventoryId, targetSlotId, sourceItemId, targetItemId);

                    if (callFailed)
                        SendSyncErrorEvent(callObject.errorCode);
                },
                (callObject) =>
                {
                    SendSyncErrorEvent(callObject.errorCode);
                });


            return ErrorCodes.ItemsNone;
        }

        /// <summary>
        /// Reads the inventories from the local dynamic model after the call and checks the
        /// exchange cross-wise: the source slot must now hold the former target item, or be
        /// NullSlot if there was none, and the target slot must hold the former source item.
        /// </summary>
        private bool ValidateMove(string sourceInventoryId, int sourceSlotId, string targetInventoryId, int targetSlotId,
                            string sourceItemId, string targetItemId)
        {
            var sourceInventory = _gameDynamicModel.GetInventory(sourceInventoryId);
            if(sourceInventory == null)
            {
                return false;
            }

            var targetInventory = _gameDynamicModel.GetInventory(targetInventoryId);
            if (targetInventory == null)
            {
                return false;
            }

            var slot = sourceInventory.GetSlotByPosition(sourceSlotId);
            if (string.IsNullOrEmpty(targetItemId))
            {
                if (slot != Slot.NullSlot)
                {
                    return false;
                }
            }
            else {
                if (slot == Slot.NullSlot || slot.itemId != targetItemId)
                {
                    return false;
                }
            }    

            slot = targetInventory.GetSlotByPosition(targetSlotId);
            if (string.IsNullOrEmpty(sourceItemId))
            {
                if (slot != Slot.NullSlot)
                {
                    return false;
                }
            }
            else {
                if (slot == Slot.NullSlot || slot.itemId != sourceItemId)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same exchange as Move within one inventory; only the source slot's item must exist, so
        /// swapping into an empty slot moves the item there and leaves the source empty. With equal
        /// slot ids both writes put the same item back into its own slot, and ValidateSwap expects
        /// it there.
        /// </summary>
        public int Swap(string inventoryId, int sourceSlotId, int targetSlotId)
        {


            //Find source inventory
            var sourceInventory = _inventoryWarehouse.Find(inventoryId);
            if (sourceInventory == null)
            {
                return ErrorCodes.InventoryInvalidInstanceId;
            }

            //target inventory is same as source inventory

            //Verify if there is a source slot at the source inventory
            var sourceItem = sourceInventory.GetItemBySlotPosition(sourceSlotId);

            if (sourceItem == null)
            {
                return ErrorCodes.InventoryInvalidSlot;
            }

            if (sourceItem.Quantity <= 0)
            {
                return ErrorCodes.ItemsNoQuantity;
            }


            // Store item at target
            var targetItem = sourceInventory.GetItemBySlotPosition(targetSlotId);

            sourceInventory.AddItemAtSlot(sourceSlotId, targetItem);
            sourceInventory.AddItemAtSlot(targetSlotId, sourceItem);

            string sourceItemId = sourceItem.Id;
            string targetItemId = null;
            if (targetItem != null)
                targetItemId = targetItem.Id;

            sourceInventory.Data.SetOrRemoveSlot(sourceSlotId, targetItemId);
            sourceInventory.Data.SetOrRemoveSlot(targetSlotId, sourceItemId);

            int timestamp = _serverTime.GetServerTimestamp();
            var call = _zenject.Resolve<CallSwap>();
            call.Time = timestamp;
            call.SourceInventoryId = inventoryId;
            call.SoruceSlotID = "" + sourceSlotId;
            call.TargetSlotID = "" + targetSlotId;

            call.Call(
                (callObject) =>
                {
                    bool callFailed = false;

                    callFailed = !ValidateSwap(inventoryId, sourceSlotId, targetSlotId, sourceItemId, targetItemId);

                    if (callFailed)
                        SendSyncErrorEvent(callObject.errorCode);
                },
                (callObject) =>
                {
                    SendSyncErrorEvent(callObject.errorCode);
                });

            return ErrorCodes.ItemsNone;
        }

        /// <summary>
        /// Same cross-check as ValidateMove on a single inventory: the source slot must hold
        /// targetItemId, or be NullSlot when that is empty, and the target slot must hold
        /// sourceItemId.
        /// </summary>
        private bool ValidateSwap(string inventoryId, int sourceSlotId, int targetSlotId,
                            string sourceItemId, string targetItemId)
        {
            var inventory = _gameDynamicModel.GetInventory(inventoryId);
            if (inventory == null)
            {
                return false;
            }

            var slot = inventory.GetSlotByPosition(sourceSlotId);
            if (string.IsNullOrEmpty(targetItemId))
            {
                if (slot != Slot.NullSlot)
                {
                    return false;
                }
            }
            else
            {
                if (slot == Slot.NullSlot || slot.itemId != targetItemId)
                {
                    return false;
                }
            }

            slot = inventory.GetSlotByPosition(targetSlotId);
            if (string.IsNullOrEmpty(sourceItemId))
            {
                if (slot != Slot.NullSlot)
                {
                    return false;
                }
            }
            else
            {
                if (slot == Slot.NullSlot || slot.itemId != sourceItemId)
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Takes quantity from the stack at slotId: an exact match clears the slot, a smaller
        /// amount lowers the stack, and more than the stack holds returns ItemsNoQuantity. The
        /// remaining count is captured for ValidateRemove.
        /// </summary>
        public int Remove(string inventoryId, int slotId, int quantity)
        {
            var inventory = _inventoryWarehouse.Find(inventoryId);

            if (inventory == null)
            {
                return ErrorCodes.InventoryInvalidInstanceId;
            }

            var item = inventory.GetItemBySlotPosition(slotId);

            if (item == null)
            {
                return ErrorCodes.InventoryInvalidSlot;
            }

            if (item.Quantity < quantity)
            {
                return ErrorCodes.ItemsNoQuantity;
            }

            int quantityLeft = 0;
            string itemId = item.Id;
            // Example: with a stack of 10, quantity 10 removes the slot and leaves quantityLeft at
            // 0, while quantity 4 leaves 6. A quantity of 0 on a non-empty stack takes the else
            // branch, changes nothing and still sends the call.
            if (item.Quantity == quantity)
            {
                inventory.RemoveSlot(slotId);
            }
            else
            {
                item.Quantity -= quantity;
                quantityLeft = item.Quantity;
            }


            int timestamp = _serverTime.GetServerTimestamp();
            var call = _zenject.Resolve<CallRemove>();
            call.Time = timestamp;
            call.SourceInventoryId = inventoryId;
            // The call carries the item id and quantity, not the slot position.
            call.ItemId = itemId;
            call.Quantity = quantity;

            call.Call(
                (callObject) =>
                {
                    bool callFailed = false;

                    callFailed = !ValidateRemove(inventoryId, slotId, itemId, quantityLeft);

                    if (callFailed)
                        SendSyncErrorEvent(callObject.errorCode);
                },
                (callObject) =>
                {
                    SendSyncErrorEvent(callObject.errorCode);
                });


            return ErrorCodes.ItemsNone;
        }

        /// <summary>
        /// With nothing left, the slot must be gone from the dynamic model; otherwise it must still
        /// hold the same item, whose dynamic quantity must equal quantityLeft, e.g. 6 after
        /// removing 4 of 10.
        /// </summary>
        private bool ValidateRemove(string inventoryId, int slotId, string itemId, int quantityLeft)
        {
            var inventory = _gameDynamicModel.GetInventory(inventoryId);

            if (inventory == null)
            {
                return false;
            }


            var slot = inventory.GetSlotByPosition(slotId);
            if (quantityLeft == 0)
            {
                if (slot != Slot.NullSlot)
                {
                    return false;
                }
            }
            else
            {

                if (slot == Slot.NullSlot || slot.itemId != itemId)
                {
                    return false;
                }
                else
                {
                    //Validate the item quantity

                    var itemDynamicModel = _gameDynamicModel.GetItem(itemId);
                    if (itemDynamicModel == null || itemDynamicModel.quantity != quantityLeft)
                    {
                        return false;
                    }
                }
            }



            return true;
        }

        //this function is to use resources and upgrade item
        public int ImproveItem(string itemId, Inventory resourcesInventory)
        {
            // Find the instance of the actual item
            Item item = _itemWarehouse.Find(itemId);

            // if there is no actual item,
            // cannot improve
            if (item == null)
            {
                return ErrorCodes.ItemsInvalidInstanceId;
            }
                               
            // Improving costs the same template materials and amounts as crafting, but no currency
            // is charged.
            string[] materialsToUse = item.Template.CraftingMaterials;
            int[] amountToUse = item.Template.CraftingAmount;

            // The same "none" marker as in crafting makes the item not improvable.
            if (materialsToUse[0].ToLower().Contains("none"))
            {
                return ErrorCodes.ItemsInvalidOperation;
            }

            // Check if materials to use are available
            for (int i = 0; i < materialsToUse.Length; i++)
            {
                var sourceItem = resourcesInventory.GetitemByTemplate(materialsToUse[i]);
                if (sourceItem == null)
                {
                    return ErrorCodes.ItemsSourceItemNotFound;
                }
                else
                {
                    if (sourceItem.Quantity < amountToUse[i])
                    {
                        return ErrorCodes.ItemsCraftingInsufficientItems;
                    }
                }
            }

            // Remove materials
            Dictionary<string, int> usedMaterials = new Dictionary<string, int>();
            for (int i = 0; i < materialsToUse.Length; i++)
            {
                var sourceItem = resourcesInventory.GetitemByTemplate(materialsToUse[i]);
                int quantityPerItem = amountToUse[i];
                // Unlike crafting, a stack brought to 0 stays in the inventory, so
                // ValidateImproveItem still finds it and expects 0.
                sourceItem.Quantity -= quantityPerItem;


                usedMaterials.Add(sourceItem.Id, sourceItem.Quantity);

            }


            // The level is raised locally before the call, and the resulting level is captured for
            // ValidateImproveItem.
            item.LevelUp();

            int newLevel = item.Level;
            int timestamp = _serverTime.GetServerTimestamp();
            var call = _zenject.Resolve<CallImproveItem>();
            call.Time = timestamp;
            call.DynamicItemId = itemId;

            call.Call(
                (callObject) =>
                {
                    bool callFailed = false;

                    callFailed = !ValidateImproveItem(itemId, newLevel, usedMaterials, resourcesInventory);

                    if (callFailed)
                        SendSyncErrorEvent(callObject.errorCode);
                },
                (callObject) =>
                {
                    SendSyncErrorEvent(callObject.errorCode);
                });


            return ErrorCodes.ItemsNone;
        }
        /// <summary>
        /// Passes when the item's level still equals the captured one and each material stack
        /// exists with its recorded remaining quantity.
        /// </summary>
        private bool ValidateImproveItem(string itemId, int newLevel, Dictionary<string,int> usedMaterials, Inventory resourcesInventory)
        {
            Item item = _itemWarehouse.Find(itemId);

            if(item.Level!=newLevel)
            {
                return false;
            }

            string[] materialsToUse = item.Template.CraftingMaterials;
            for (int i = 0; i < materialsToUse.Length; i++)
            {
                var sourceItem = resourcesInventory.GetitemByTemplate(materialsToUse[i]);

                // The null test comes first, so a missing stack fails before the dictionary is
                // indexed; a stack whose id is not in usedMaterials makes the indexer throw
                // KeyNotFoundException.
                if (sourceItem == null || sourceItem.Quantity != usedMaterials[sourceItem.Id])
                {
                    return false;
                }
                
            }

            return true;
        }
               
        #endregion

        /// <summary>
        /// Publishes a SyncErrorEvent carrying the call's error code; it is used both when a call
        /// fails and when a successful call leaves state that does not match what was captured.
        /// </summary>
        private void SendSyncErrorEvent(int errorCode)
        {
            _messageBus.Notify<SyncErrorEvent>(new SyncErrorEvent(errorCode));
        }

    }

}
