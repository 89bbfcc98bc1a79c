using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.localpushnotification
{
	/// <summary>
	/// Keeps the notification generators. When the app is minimised it schedules what they
	/// generate; when it comes back the scheduled notifications are cancelled.
	/// </summary>
	public class LocalPushNotificationApi : MonoBehaviour
	{
		private List<LocalPushNotificationGenerator> _generators = new List<LocalPushNotificationGenerator>();

		public List<PendingNotification> scheduled { get; private set; }

		public LocalPushNotificationApi()
		{
			scheduled = new List<PendingNotification>();
		}

		public void SubscribeNotificationGenerator(LocalPushNotificationGenerator generator)
		{
			if (!_generators.Contains(generator))
			{
				_generators.Add(generator);
			}
		}

		void OnApplicationPause(bool paused)
		{
			scheduled.Clear();

			if (!paused)
			{
				return;
			}

			foreach (LocalPushNotificationGenerator generator in _generators)
			{
				if (generator == null)
				{
					continue;
				}

				foreach (PendingNotification notification in generator.GenerateNotifications())
				{
					scheduled.Add(notification);
					Debug.Log("Local notification scheduled: " + notification);
				}
			}
		}
	}
}
