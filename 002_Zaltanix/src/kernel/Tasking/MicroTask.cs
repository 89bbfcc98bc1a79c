using System;

namespace Zaltanix.Kernel.Tasking
{
	public class MicroTask:Promise
	{
		internal Action 				  taskToRun = ()=>{ return; };
		internal Action<object> taskOnError = (a) => { return; };

		internal MicroTask(){}

		public MicroTask(Action taskToRun , Action<object> taskOnError = null)
		{

			this.taskToRun  = taskToRun;
			// Replaces the default no-op, so a null here leaves no error handler and a failure is
			// rethrown.
			this.taskOnError= taskOnError;

		}

		public virtual Promise Then(Action thenAction)
		{

			// Then actions join taskToRun, so they run after it in the same try and are skipped if
			// it throws.
			taskToRun +=thenAction ;


			return this;
		}

		public virtual void Run ()
		{
			SafeExecution();
		}

		protected virtual void SafeExecution()
		{
			try
			{
				taskToRun();

			}
			catch (Exception e)
			{
				if (taskOnError != null) taskOnError(e);
				else throw;
			}
			// Runs once: after Dispose the delegates are null, so a second Run throws.
			Dispose();
		}

		protected virtual void Dispose()
		{
			taskToRun 	= null;
			taskOnError = null;
		}
	}
}
