using Zenject;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using zaltanix.kernel;

namespace zaltanix.corebase
{
	/// <summary>
	/// The inventories the local player owns, built from the player's state on each login; each
	/// keeps the very slots the state holds.
	/// </summary>
	public class InventoryWarehouse : DataWarehouse<Inventory>
	{
		[Inject]
		private DiContainer _container;
		[Inject]
		private IGameStaticModel _staticModel;
		[Inject(Id = "localplayer")]
		private IGameDynamicModel _dynamicModel;

		[Inject]
		private void OnInject(IMessageBusGlobalSubscriber messageBus)
		{
			Rebuild(null);
			messageBus.SubscribeToGlobalBus<LoginOkEvent>(Rebuild);
		}

		private void Rebuild(IMessageBusEvent loginOk)
		{
			Clear();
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
