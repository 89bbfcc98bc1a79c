namespace zaltanix.video
{
	/// <summary>
	/// The ad networks; the server's video_ad_providers_order names them by these names.
	/// </summary>
	public enum VIDEO_AD_PROVIDER_ID
	{
		NONE,
		SSONIC
	}
}
