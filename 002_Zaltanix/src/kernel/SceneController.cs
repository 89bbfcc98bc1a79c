/*
 * Runs a scene's enter or exit task list. Enter and Exit only start it, while the AndWait
 * coroutines that Kernel yields on also poll each frame until it reports bootCompleted. Each call
 * first stops both lists, so starting one halts the other, and a missing list makes the start a
 * no-op.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using Zenject;
using zaltanix.taskmanager;

namespace zaltanix.kernel
{
  public class SceneController : MonoBehaviour
  {
    public TaskManager enterTasks;
    public TaskManager exitTasks;

    public void Enter () {
      StopTasks();

      if (enterTasks != null)
      {
        enterTasks.StartTasks();
      }
    }
    
    public IEnumerator EnterAndWait () {
      StopTasks();

      if (enterTasks != null)
      {
        enterTasks.StartTasks();

        while (!enterTasks.bootCompleted)
        {
          yield return null;
        }
      }
    }
    
    public void Exit () {
      StopTasks();

      if (exitTasks != null)
      {
        exitTasks.StartTasks();
      }
    }
    
    public IEnumerator ExitAndWait () {
      StopTasks();

      if (exitTasks != null)
      {
        exitTasks.StartTasks();

        while (!exitTasks.bootCompleted)
        {
          yield return null;
        }
      }
    }

		public void StopTasks()
		{
			if (enterTasks != null) {
				enterTasks.StopTasks ();
			}

			if (exitTasks != null) {
				exitTasks.StopTasks ();
			}
		}
  }
}
