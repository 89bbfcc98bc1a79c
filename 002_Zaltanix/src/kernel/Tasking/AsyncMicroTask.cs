/*
 * Runs the inherited SafeExecution on a newly started thread, so Run returns at once and the body
 * runs off the caller's thread.
 */
using System;
using System.Threading;

namespace Zaltanix.Kernel.Tasking
{
	public class AsyncMicroTask:MicroTask
	{
		internal AsyncMicroTask()
		{


		}

		public AsyncMicroTask (Action taskToRun , Action<object> taskOnError):base(taskToRun,taskOnError)
		{
		}

		public override void Run ()
		{
			Thread thread = new Thread(SafeExecution);

			thread.Start ();
		}


	}
}
