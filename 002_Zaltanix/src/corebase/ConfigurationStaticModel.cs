namespace zaltanix.corebase
{
	/// <summary>
	/// The game's configuration, held in the catalog under "config".
	/// </summary>
	public class ConfigurationStaticModel
	{
		public bool video_ads_enabled;
		public int max_daily_video_ads;
		public string[] video_ad_providers_order;
		public bool restart_on_sync_error;
	}
}
