using Zenject;

namespace zaltanix.corebase
{
	/// <summary>
	/// The inventories the local player owns, built from the player's state on each login; each
	/// keeps the very slots the state holds.
	/// </summary>
	public class InventoryWarehouse : LoginWarehouse<Inventory>
	{
		[Inject]
		private DiContainer _container;
		[Inject]
		private IGameStaticModel _staticModel;
		[Inject(Id = "localplayer")]
		private IGameDynamicModel _dynamicModel;

		protected override void Fill()
		{
			foreach (string id in _dynamicModel.Inventories)
			{
				InventoryDynamicModel data = _dynamicModel.GetInventory(id);
				Inventory inventory = _container.Resolve<Inventory>();
				inventory.Init(_staticModel.GetInventory(data.templateId), data);
				Register(id, inventory);
			}
		}

		protected override bool ResolveReferences(Inventory model)
		{
			return model.Template != null;
		}
	}
}
