using UnityEngine;

namespace zaltanix.taskmanager
{
	/// <summary>
	/// One step of a TaskManager list. DoStart does the work and calls Complete when it is done,
	/// at once or later from a coroutine.
	/// </summary>
	public abstract class Task : MonoBehaviour
	{
		/// <summary>
		/// A task that has completed once is skipped by later runs of its list.
		/// </summary>
		public bool dontRunAgain;

		public bool isCompleted { get; private set; }
		public bool hasRun { get; private set; }

		private TaskManager _owner;

		internal void Run(TaskManager owner)
		{
			_owner = owner;
			isCompleted = false;
			hasRun = true;
			DoStart();
		}

		internal void Abort()
		{
			_owner = null;
			StopAllCoroutines();
		}

		protected abstract void DoStart();

		protected void Complete()
		{
			isCompleted = true;
			TaskManager owner = _owner;
			_owner = null;
			if (owner != null)
			{
				owner.OnTaskCompleted(this);
			}
		}
	}
}
