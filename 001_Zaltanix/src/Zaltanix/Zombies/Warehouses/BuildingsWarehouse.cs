using zaltanix.buildings;
using zaltanix.corebase;
using Zaltanix.Game;
using Zenject;

namespace Zaltanix.Zombies.Warehouses
{
    /// <summary>
    /// The local player's buildings, built from the player's state (after login) by the scene that
    /// shows them: the buildings controller is started and given each building's state first.
    /// </summary>
    public class BuildingsWarehouse : DataWarehouse<Building>
    {
        [Inject]
        private DiContainer _container;
        [Inject(Id = "localplayer")]
        private GameDynamicModel _dynamicModel;
        [Inject]
        private BuildingSystem _buildingSystem;
        [Inject]
        private BuildingsController _buildingsController;

        [Inject]
        private void Build()
        {
            _buildingSystem.Init();
            foreach (string id in _dynamicModel.Buildings)
            {
                _buildingsController.SetData(id, _dynamicModel.GetBuilding(id));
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
