/*
 * One entry of KernelSettings.scenes, set in the inspector: a scene name and id, how the scene
 * loads, and the name of the object holding its SceneController.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

namespace zaltanix.kernel
{
  [Serializable]
	public class SceneModel
	{
		public string sceneName;
    public int id;

    /// <summary>
    /// Runtime only: SceneLoad writes it and Kernel reads it for the loading screen.
    /// </summary>
    [NonSerialized]
    public float loadProgress = 0.0f;

    public SceneController sceneController
    {
      get {
        // Searched by name on every access; GameObject.Find returns only active objects, so an
        // inactive or missing one gives null.
        var parentController = GameObject.Find (sceneControllerName);

        if (parentController != null)
        {
          return parentController.GetComponent<SceneController> ();
        }

        return null;
      }
    }

    public string sceneControllerName;
    public bool isAsync
    {
      get { return (loadType == LOAD_TYPE.ASYNC || loadType == LOAD_TYPE.ADDITIVE_ASYNC); }
    }
    public bool isAdditive
    {
      get { return (loadType == LOAD_TYPE.ADDITIVE_SYNC || loadType == LOAD_TYPE.ADDITIVE_ASYNC); }
    }
    public LOAD_TYPE loadType = LOAD_TYPE.ASYNC;

    public enum LOAD_TYPE {
      SYNC,
      ADDITIVE_SYNC,
      ASYNC,
      ADDITIVE_ASYNC
    }
	}
}
