using System.Collections.Generic;

namespace zaltanix.corebase
{
    /// <summary>
    /// The local player's state as the core reads it; the game binds its closed GameDynamicModel
    /// to it with Id "localplayer". (QuestsSystem also reads the quests through it.)
    /// </summary>
    public interface IGameDynamicModel
    {
        IEnumerable<string> Items { get; }
        IEnumerable<string> Inventories { get; }
        ItemDynamicModel GetItem(string id);
        void SetItem(string id, ItemDynamicModel item);
        InventoryDynamicModel GetInventory(string id);
        IEnumerable<string> Quests { get; }
        IEnumerable<string> QuestsGroups { get; }
        Zaltanix.Core.Game.Base.Model.Quests.QuestDynamicModel GetQuest(string id);
        Zaltanix.Core.Game.Base.Model.Quests.QuestGroupDynamicModel GetQuestGroup(string id);
        void RemoveQuest(string id);
        Zaltanix.Core.Game.Base.Model.Statistics.StatisticsDynamicModel GetStatistic(string id);
        IEnumerable<string> Progress { get; }
        Zaltanix.Core.Game.Base.Model.Progress.ProgressDynamicModel GetProgressByTemplateId(string templateId);
    }
}
