namespace zaltanix.corebase
{
	/// <summary>
	/// The game's configuration, held in the catalog under "config".
	/// </summary>
	public class ConfigurationStaticModel
	{
	}
}
