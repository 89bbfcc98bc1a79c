using zaltanix.taskmanager;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine;

namespace zaltanix.kernel
{
	public class TaskUnloadScene : Task
	{
		public string sceneName;

		protected override void DoStart()
		{
			// A scene that is not loaded gives isLoaded false, so the task completes without
			// unloading.
			Scene scene = SceneManager.GetSceneByName(sceneName);
			if (scene.isLoaded)
			{
				StartCoroutine(UnloadAndWait(scene));
			}
			else
			{
				Complete();
			}
		}

		private IEnumerator UnloadAndWait(Scene scene)
		{
			AsyncOperation unloadOp = SceneManager.UnloadSceneAsync(scene);
			// Polls once per frame until the unload finishes.
			while (!unloadOp.isDone)
			{
				yield return null;
			}
			// Complete is called without waiting for the cleanup coroutine.
			StartCoroutine("CleanMemory");
			Complete();
		}

		private IEnumerator CleanMemory()
		{
			/* wait for the end of the frame so Unity has actually destroyed the old scene */
			yield return new WaitForEndOfFrame();

			/* now do a blocking GC sweep before we even load the next scene */
			System.GC.Collect();

			/* resources.unloadunusedassets should now actually be able to do something as it's actually been allowed to clean up */
			Resources.UnloadUnusedAssets();
		}
	}
}
