namespace zaltanix.corebase
{
    /// <summary>
    /// The local player's state as the core reads it; the game binds its closed GameDynamicModel
    /// to it with Id "localplayer". (QuestsSystem also reads the quests through it.)
    /// </summary>
    public interface IGameDynamicModel
    {
        ItemDynamicModel GetItem(string id);
        void SetItem(string id, ItemDynamicModel item);
        InventoryDynamicModel GetInventory(string id);
    }
}
