using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.taskmanager
{
	/// <summary>
	/// Runs its tasks one after the other: the next starts when the previous one completes. With
	/// an empty list it runs the Task components of its own GameObject and children, in order.
	/// </summary>
	public class TaskManager : MonoBehaviour
	{
		public List<Task> tasks = new List<Task>();

		public bool bootCompleted { get; private set; }

		private List<Task> _run = new List<Task>();
		private int _current;

		public void StartTasks()
		{
			StopTasks();

			_run = new List<Task>();
			foreach (Task task in (tasks != null && tasks.Count > 0) ? tasks.ToArray() : GetComponentsInChildren<Task>(true))
			{
				if (!(task.dontRunAgain && task.hasRun && task.isCompleted))
				{
					_run.Add(task);
				}
			}

			_current = -1;
			RunNext();
		}

		public void StopTasks()
		{
			if (_current >= 0 && _current < _run.Count)
			{
				_run[_current].Abort();
			}

			_run.Clear();
			_current = -1;
			bootCompleted = false;
		}

		/// <summary>
		/// Share of this run's tasks that have completed, from 0 to 1.
		/// </summary>
		public float GetBootProgress()
		{
			if (bootCompleted)
			{
				return 1.0f;
			}

			if (_run.Count == 0)
			{
				return 0.0f;
			}

			return Mathf.Max(0, _current) / (float)_run.Count;
		}

		internal void OnTaskCompleted(Task task)
		{
			if (_current >= 0 && _current < _run.Count && _run[_current] == task)
			{
				RunNext();
			}
		}

		private void RunNext()
		{
			_current++;

			if (_current >= _run.Count)
			{
				bootCompleted = true;
				return;
			}

			_run[_current].Run(this);
		}
	}
}
