/*
 * Parameterless marker event for an app opened from a push notification.
 */
namespace Zaltanix.Core.Analytics {
	public class OpenedFromPushNotificationEvent : IEvent {
		public OpenedFromPushNotificationEvent() { }
	}
}
