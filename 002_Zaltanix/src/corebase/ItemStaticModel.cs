namespace zaltanix.corebase
{
	/// <summary>
	/// An item template of the catalog.
	/// </summary>
	public class ItemStaticModel
	{
		public string id;
	}
}
