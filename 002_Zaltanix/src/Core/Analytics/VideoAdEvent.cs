namespace Zaltanix.Core.Analytics
{
	/// <summary>
	/// Carries a fixed name of "VIDEO", with the zone and ad provider left null when not given.
	/// </summary>
	public class VideoAdEvent : IEvent
	{
		public enum VIDEO_AD_EVENT_ACTION
		{
			Printed, // video has been printed before watching the ad
			Cancelled, // user skipped the ad
			Saw, // user saw the ad
			Available, // wanted to see an ad but no videos where available
			NoVideos,
			MaxVideos
		}

		public readonly string Name;
		public VIDEO_AD_EVENT_ACTION action;
		public string zone;
		public string adProvider;

		public VideoAdEvent(VIDEO_AD_EVENT_ACTION newAction, string newZone = null, string newAdProvider= null) {
			Name = "VIDEO";
			action = newAction;
			zone = newZone;
			adProvider = newAdProvider;
		}
	}
}
