namespace zaltanix.corebase
{
	/// <summary>
	/// Where an asset bundle of the catalog is downloaded from.
	/// </summary>
	public class BundleModel
	{
	}
}
