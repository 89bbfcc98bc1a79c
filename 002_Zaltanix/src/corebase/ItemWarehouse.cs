using Zenject;

namespace zaltanix.corebase
{
	/// <summary>
	/// The items the local player owns, built from the player's state on each login.
	/// </summary>
	public class ItemWarehouse : LoginWarehouse<Item>
	{
		[Inject]
		private DiContainer _container;
		[Inject]
		private IGameStaticModel _staticModel;
		[Inject(Id = "localplayer")]
		private IGameDynamicModel _dynamicModel;

		protected override void Fill()
		{
			foreach (string id in _dynamicModel.Items)
			{
				ItemDynamicModel data = _dynamicModel.GetItem(id);
				Item item = _container.Resolve<Item>();
				item.Init(_staticModel.GetItem(data.templateId), data);
				Register(id, item);
			}
		}

		protected override bool ResolveReferences(Item model)
		{
			return model.Template != null;
		}
	}
}
