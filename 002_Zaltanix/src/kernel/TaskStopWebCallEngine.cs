/*
 * Stops the injected web call engine, then completes the task as soon as Stop returns.
 */
using zaltanix.taskmanager;
using zaltanix.coreserver.engine;
using Zenject;

namespace zaltanix.kernel
{
	public class TaskStopWebCallEngine : Task
	{
		[Inject]
		private IWebCallEngine _webEngine;

		protected override void DoStart()
		{
			_webEngine.Stop();

			Complete();
		}
	}
}
