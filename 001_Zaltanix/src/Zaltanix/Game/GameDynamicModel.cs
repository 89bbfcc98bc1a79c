using zaltanix.buildings;
using zaltanix.core.model.character;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Model.Statistics;

namespace Zaltanix.Game
{
    /// <summary>
    /// The game's player state: the core dynamic model closed over the game's model types.
    /// </summary>
    public class GameDynamicModel : GameDynamicModel<PlayerDynamicModel, CharacterDynamicModel, ItemDynamicModel, BuildingDynamicModel,
        InventoryDynamicModel, ProgressDynamicModel, QuestDynamicModel, QuestGroupDynamicModel, StatisticsDynamicModel>
    {
        /// <summary>
        /// How many units of an item template the player holds, over all its stacks.
        /// </summary>
        public int GetItemQuantity(string templateId)
        {
            int quantity = 0;
            foreach (var item in items.Values)
            {
                if (item.templateId == templateId)
                    quantity += item.quantity;
            }
            return quantity;
        }

        /// <summary>
        /// Takes up to quantity units of an item template, stack after stack; a stack may be left empty.
        /// </summary>
        public void RemoveItemQuantity(string templateId, int quantity)
        {
            foreach (var item in items.Values)
            {
                if (quantity <= 0)
                    break;
                if (item.templateId != templateId)
                    continue;
                int taken = System.Math.Min(item.quantity, quantity);
                item.quantity -= taken;
                quantity -= taken;
            }
        }
    }
}
