using System.Collections.Generic;
using zaltanix.resources;
using Zaltanix.Core.Game.Base.Model.Quests;

namespace zaltanix.corebase
{
    /// <summary>
    /// The static catalog as the core reads it; the game binds its closed GameStaticModel to it.
    /// </summary>
    public interface IGameStaticModel
    {
        string LocalUserId { get; set; }
        IEnumerable<string> Resources { get; }
        IEnumerable<string> Arenas { get; }
        void Clear();
        void Save();
        ResourceStaticModel GetResource(string id);
        ItemStaticModel GetItem(string id);
        InventoryStaticModel GetInventory(string id);
        ConfigurationStaticModel GetConfiguration();
        BundleModel GetBundleModel(string id);
        QuestGroupStaticModel GetQuestGroup(string id);
        QuestStaticModel GetQuest(string id);
        string GetPremiumResourceId();
    }
}
