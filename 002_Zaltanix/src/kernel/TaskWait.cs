/*
 * Completes only after secondsToWait seconds of scaled game time, by running a coroutine that
 * waits and then calls Complete.
 */
using zaltanix.taskmanager;
using System.Collections;
using UnityEngine;

namespace zaltanix.kernel
{
	public class TaskWait : Task
	{
		public float secondsToWait;

		protected override void DoStart()
		{
			StartCoroutine(Wait());
		}

		private IEnumerator Wait()
		{
			yield return new WaitForSeconds(secondsToWait);

			Complete();
		}
	}
}
