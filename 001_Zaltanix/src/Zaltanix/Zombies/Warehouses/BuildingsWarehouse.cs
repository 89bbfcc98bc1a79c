using zaltanix.buildings;
using zaltanix.corebase;
using Zaltanix.Game;
using Zenject;

namespace Zaltanix.Zombies.Warehouses
{
    /// <summary>
    /// The local player's buildings, built from the player's state by the scene that shows them;
    /// the buildings controller already holds each building's state since login.
    /// </summary>
    public class BuildingsWarehouse : DataWarehouse<Building>
    {
        [Inject]
        private DiContainer _container;
        [Inject(Id = "localplayer")]
        private GameDynamicModel _dynamicModel;

        [Inject]
        private void Build()
        {
            foreach (string id in _dynamicModel.Buildings)
            {
                Building building = _container.Resolve<Building>();
                building.Id = id;
                Register(id, building);
            }
        }

        protected override bool ResolveReferences(Building model)
        {
            return model.Data != null;
        }
    }
}
