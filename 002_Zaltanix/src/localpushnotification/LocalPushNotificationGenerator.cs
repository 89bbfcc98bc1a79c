/*
 * Base for components that build pending notifications. Once Zenject injects it, the generator
 * registers itself with the local push API if one was bound.
 */
using Zenject;
using UnityEngine;
using zaltanix.localpushnotification;

namespace zaltanix.localpushnotification
{
	public abstract class LocalPushNotificationGenerator : MonoBehaviour
	{
		[Inject]
		LocalPushNotificationApi		localPush;

		public abstract PendingNotification[] GenerateNotifications();   

		[Inject]
		protected virtual void OnInject()
		{
			if(localPush != null)
			{
				localPush.SubscribeNotificationGenerator(this);
			}
		}
	}
}
