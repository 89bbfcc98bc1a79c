using zaltanix.corebase;

namespace Zaltanix.Zombies.Warehouses
{
    /// <summary>
    /// What a rival's camp holds (its buildings, its rooms), registered by whoever builds the camp.
    /// </summary>
    public class RivalWarehouse<T> : DataWarehouse<T>
    {
        protected override bool ResolveReferences(T model)
        {
            return model != null;
        }
    }
}
