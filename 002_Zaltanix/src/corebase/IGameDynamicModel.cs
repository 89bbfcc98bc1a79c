namespace zaltanix.corebase
{
    /// <summary>
    /// The local player's state as the core reads it; the game binds its closed GameDynamicModel
    /// to it with Id "localplayer".
    /// </summary>
    public interface IGameDynamicModel
    {
        ItemDynamicModel GetItem(string id);
        void SetItem(string id, ItemDynamicModel item);
        void RemoveItem(string id);
        InventoryDynamicModel GetInventory(string id);
        InventoryDynamicModel GetInventoryByTemplateId(string templateId);
        int GetProgressLevel(string id);
        void Clear();
        void Save();
    }
}
