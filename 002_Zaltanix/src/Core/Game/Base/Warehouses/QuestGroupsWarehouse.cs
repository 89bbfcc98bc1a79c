using Zenject;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Model.Quests;

namespace Zaltanix.Core.Game.Base.Warehouses
{
    /// <summary>
    /// The player's quest groups by id. Resolving a group links its Quests to the quests of its
    /// saved list that the quests warehouse holds (a claimed quest is gone from both).
    /// </summary>
    public class QuestGroupsWarehouse : DataWarehouse<QuestGroup>
    {
        [Inject]
        private IWarehouse<Quest> _questsWarehouse;

        protected override bool ResolveReferences(QuestGroup model)
        {
            foreach (string questId in model.Data.quests)
            {
                Quest quest = _questsWarehouse.Find(questId);
                if (quest != null)
                {
                    model.Quests[questId] = quest;
                }
            }
            return model.Template != null;
        }
    }
}
