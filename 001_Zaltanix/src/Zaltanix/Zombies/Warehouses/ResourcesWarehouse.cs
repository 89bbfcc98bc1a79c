/*
 * Holds Resource models in a DataWarehouse; ResolveReferences accepts every model unchanged,
 * returning true without inspecting it.
 */
using zaltanix.corebase;
using Zaltanix.Zombies.Model.Resources;

namespace Zaltanix.Zombies.Warehouses
{
    public class ResourcesWarehouse : DataWarehouse<Resource>
    {
        public ResourcesWarehouse() : base()
        {

        }

        protected override bool ResolveReferences(Resource model)
        {
            return true;
        }
    }
}
