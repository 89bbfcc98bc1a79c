/*
 * A one-time task that initializes the injected analytics provider and completes at once; when the
 * application returns from pause, it calls the provider's Resume.
 */
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Analytics {
	public class TaskInitAnalytics : Task {

		[Inject]
		private IAnalyticsProvider _analyticsController;

		protected override void DoStart() {
            dontRunAgain = true;
            _analyticsController.Initialize();
            Complete();
		}

		private void OnApplicationPause(bool pauseStatus)
		{
			if (!pauseStatus && _analyticsController != null) {
				_analyticsController.Resume ();
			}
		}
	}
}
