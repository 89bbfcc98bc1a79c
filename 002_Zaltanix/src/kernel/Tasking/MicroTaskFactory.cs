/*
 * Builds the three micro task kinds with their parameterless constructors. PopulateTask then fills
 * in the error handler and the body, casting the body to the delegate shape each kind expects.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Zaltanix.Kernel.Tasking
{
	public class MicroTaskFactory
	{
		public MicroTaskFactory(){}


		public static MicroTask CreateMicroTask (Action taskToRun, Action<object> taskOnError = null)
		{
			return PopulateTask(new MicroTask(),taskToRun,taskOnError);
		}


		public static AsyncMicroTask CreateAsyncMicroTask (Action taskToRun, Action<object> taskOnError = null)
		{
			return(AsyncMicroTask)PopulateTask(new AsyncMicroTask(),taskToRun,taskOnError);
		}

		public static CoroutineMicroTask CreateCoroutineMicroTask (MonoBehaviour monob,Func<Action<object>,IEnumerator> taskToRun, Action<object>  taskOnError = null)
		{ 
			return (CoroutineMicroTask)PopulateTask(new CoroutineMicroTask(monob),taskToRun,taskOnError);
		}


		/// <summary>
		/// The given handler is added to the task's existing one, so a coroutine task still sets
		/// its fail flag. A missing handler becomes DefaultErrorAction, which throws a new "task
		/// failed" exception from the error path.
		/// </summary>
		static MicroTask PopulateTask (MicroTask task, Delegate taskToRun, Action<object> taskOnError)
		{
			//task taskOnError
			if(taskOnError == null)
				taskOnError += DefaultErrorAction;
			task.taskOnError 	+= taskOnError;

			//task action
			CoroutineMicroTask cmt = task as CoroutineMicroTask;
			if(cmt != null) cmt.taskToRun = (Func<Action<object>,IEnumerator>)taskToRun;
			else task.taskToRun = (Action)taskToRun;


			return task;
		}

		static void DefaultErrorAction(object e)
		{ 
			throw new Exception ("task failed");
		}
	}
}
