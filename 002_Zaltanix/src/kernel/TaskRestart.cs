/*
 * Asks the restart manager to restart, then marks the task complete as soon as that call returns.
 */
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.kernel
{
	public class TaskRestart : Task
	{
		[Inject]
		private RestartManager _restartManager;

		protected override void DoStart()
		{
			_restartManager.Restart();

			Complete();
		}
	}
}
