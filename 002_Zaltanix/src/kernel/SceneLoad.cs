/*
 * Loads a scene the way its SceneModel's loadType says and keeps its loadProgress current; Kernel
 * reads that value to drive the loading screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

namespace zaltanix.kernel
{
  public class SceneLoad : MonoBehaviour
  {

    public static IEnumerator LoadScene (SceneModel scene)
    {
      // Progress starts at 0 and is set to 1 only after the load step returns, so a synchronous
      // type jumps straight to 1.
      scene.loadProgress = 0.0f;

      switch (scene.loadType)
      {
        case SceneModel.LOAD_TYPE.SYNC: {
          LoadScene(scene, LoadSceneMode.Single);
          break;
        }

        case SceneModel.LOAD_TYPE.ADDITIVE_SYNC: {
          LoadScene(scene, LoadSceneMode.Additive);
          break;
        }

        case SceneModel.LOAD_TYPE.ASYNC: {
          yield return LoadSceneAsync(scene, LoadSceneMode.Single);
          break;
        }

        case SceneModel.LOAD_TYPE.ADDITIVE_ASYNC: {
          yield return LoadSceneAsync(scene, LoadSceneMode.Additive);
          break;
        }
      }

      scene.loadProgress = 1.0f;
    }

    public static void LoadScene (SceneModel scene, LoadSceneMode loadSceneMode)
    {
      string sceneName = scene.sceneName;
      SceneManager.LoadScene (sceneName, loadSceneMode);
    }

    public static IEnumerator LoadSceneAsync (SceneModel scene, LoadSceneMode loadSceneMode)
    {
      string sceneName = scene.sceneName;
      AsyncOperation loadOp = SceneManager.LoadSceneAsync (sceneName, loadSceneMode);

      while (!loadOp.isDone)
      {
        yield return null;
        // Updated once per frame while the operation runs; the final 1.0 comes from LoadScene.
        scene.loadProgress = loadOp.progress;
      }
    }
  }
}
