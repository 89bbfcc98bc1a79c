using zaltanix.corebase;
using Zaltanix.Zombies.Model.BaseCamps;

namespace Zaltanix.Zombies.Warehouses
{
    /// <summary>
    /// The base camps a scene holds, by id.
    /// </summary>
    public class BaseCampsWarehouse : DataWarehouse<BaseCamp>
    {
        protected override bool ResolveReferences(BaseCamp model)
        {
            return true;
        }
    }
}
