/*
 * Clears the restart manager's inactivity-check-disabled flag, then completes at once within the
 * same call.
 */
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.kernel
{
	public class TaskEnableInactivityCheck : Task
	{
		[Inject]
		private RestartManager _restartManager;

		protected override void DoStart()
		{
			_restartManager.isInactivityCheckDisabled = false;

			Complete();
		}
	}
}
