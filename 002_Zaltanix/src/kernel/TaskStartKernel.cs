/*
 * Calls the kernel's StartTasks and completes immediately after that call returns.
 */
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.kernel
{
	public class TaskStartKernel : Task
	{
		[Inject]
		private Kernel _kernel;

		protected override void DoStart()
		{
			_kernel.StartTasks();

			Complete();
		}
	}
}
