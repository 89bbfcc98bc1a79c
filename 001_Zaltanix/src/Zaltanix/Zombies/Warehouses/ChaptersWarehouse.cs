using zaltanix.corebase;
using Zaltanix.Zombies.Model.PvE;

namespace Zaltanix.Zombies.Warehouses
{
    /// <summary>
    /// The chapters of levels the player fights through.
    /// </summary>
    public class ChaptersWarehouse : DataWarehouse<Chapter>
    {
        protected override bool ResolveReferences(Chapter model)
        {
            return model.Levels != null;
        }
    }
}
