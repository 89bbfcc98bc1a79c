using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Model.Quests;

namespace Zaltanix.Core.Game.Base.Warehouses
{
    /// <summary>
    /// The player's quests by id; QuestsSystem registers them after each successful call.
    /// </summary>
    public class QuestsWarehouse : DataWarehouse<Quest>
    {
        protected override bool ResolveReferences(Quest model)
        {
            return model.Template != null;
        }
    }
}
