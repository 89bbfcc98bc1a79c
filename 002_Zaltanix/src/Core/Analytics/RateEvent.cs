/*
 * App rating event whose content ID and type are both fixed to "APP_RATE".
 */
namespace Zaltanix.Core.Analytics {
	public class RateEvent : IEvent{
		public readonly string contentId;
		public readonly string contentType;
		public readonly float ratingValue;
		public readonly float maxRatingValue;

		/// <summary>
		/// The maximum comes first: new RateEvent(10f, 7f) records 7 out of 10, and no arguments
		/// give 5 out of 5.
		/// </summary>
		public RateEvent(
			float newMaxRatingValue = 5f,
			float newRatingValue = 5f
		) {
			contentId = "APP_RATE";
			contentType = "APP_RATE";
			ratingValue = newRatingValue;
			maxRatingValue = newMaxRatingValue;
		}
	}
}
