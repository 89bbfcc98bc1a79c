/*
 * Calls the kernel's StopTasks and completes immediately after that call returns.
 */
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.kernel
{
	public class TaskStopKernel : Task
	{
		[Inject]
		private Kernel _kernel;

		protected override void DoStart()
		{
			_kernel.StopTasks();

			Complete();
		}
	}
}
