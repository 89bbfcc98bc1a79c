/*
 * Runs a coroutine-based task on a MonoBehaviour. Run reaches SafeExecution, which starts an outer
 * coroutine. That coroutine waits for the task's coroutine, calls the Then actions unless an error
 * was reported, and then disposes. The task's coroutine receives the error handler so it can
 * report failures itself.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Zaltanix.Kernel.Tasking
{
	public class CoroutineMicroTask:MicroTask
	{
		internal Func<Action<object>,IEnumerator> taskToRun;
		internal MonoBehaviour					   monob;
		bool									   fail;

		private Action thenAction = () => { return; };

		internal CoroutineMicroTask(MonoBehaviour monob)
		{

			this.monob = monob;
			// This default handler sets fail, which suppresses the Then actions; handlers passed
			// later are added to it and do not replace it.
			taskOnError = (e)=>{
				fail = true;
			};

		}

		public CoroutineMicroTask (MonoBehaviour monob,Func<Action<object>,IEnumerator> taskToRun , Action<object>  taskOnError=null):this(monob)
		{
			this.taskToRun 		 = taskToRun;
			this.taskOnError 	+= taskOnError;
		}

		protected override void SafeExecution ()
		{
			try
			{
				monob.StartCoroutine(startco());
			}
			catch (Exception e)
			{
				if (taskOnError != null) taskOnError(e);
			}

		}

        public override Promise Then(Action thenAction)
        {
            this.thenAction+= thenAction;
			return this;
        }

		IEnumerator startco()
		{
			yield return monob.StartCoroutine(taskToRun(taskOnError));

			if(!fail)
				thenAction();

			Dispose();
		}

		protected override void Dispose ()
		{
			base.Dispose ();
			monob = null;
		}
	}
}
