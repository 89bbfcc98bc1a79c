using zaltanix.corebase;
using Zaltanix.Zombies.Model.Enemies;

namespace Zaltanix.Zombies.Warehouses
{
    /// <summary>
    /// The local player's enemies by id; the enemy system fills it from the player's state.
    /// </summary>
    public class EnemiesWarehouse : DataWarehouse<Enemy>
    {
        protected override bool ResolveReferences(Enemy model)
        {
            return model.Data != null;
        }
    }
}
