/*
 * Asset made from the editor menu that lists the game's scenes along with the scene flow and
 * restart limits; Kernel and RestartManager read it through injection. The lookups walk scenes in
 * order and return the first match.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenject;
using zaltanix.corebase;
using Zaltanix.Messaging;
using haxe.root;
using zaltanix.corebase.user;
using Zaltanix.Kernel;
using zaltanix.taskmanager;
using DoozyUI;

namespace zaltanix.kernel {
  [CreateAssetMenu(fileName = "KernelSettings", menuName = "Zaltanix/Kernel Settings")]
  public class KernelSettings : ScriptableObject
  {
    public SceneModel[] scenes;

    public int initialSceneId;
    public string defaultLoadingScreenName;
    /// <summary>
    /// Seconds the app may stay paused, measured by server time, before RestartManager restarts it
    /// on resume.
    /// </summary>
    public float maxMinimizedDuration = 60.0f;
    /// <summary>
    /// Seconds without a touch, measured by Time.time, before RestartManager starts its inactivity
    /// tasks.
    /// </summary>
    public float maxInactivityDuration = 60.0f;

    public LANGUAGE_CODE forcedLanguage = LANGUAGE_CODE.DISABLED;

    public SceneModel GetSceneById(int id) {
      for (int i = 0; i < scenes.Length; i++)
      {
        SceneModel scene = scenes[i];

        if (scene.id == id)
        {
          return scene;
        }
      }

      return null;
    }

    public SceneModel GetSceneByName(string sceneName) {
      for (int i = 0; i < scenes.Length; i++)
      {
        SceneModel scene = scenes[i];

        if (scene.sceneName == sceneName)
        {
          return scene;
        }
      }

      return null;
    }

    /// <summary>
    /// Returns 0 when no scene has the id.
    /// </summary>
    public int GetSceneIndexById(int id)
    {
      for (int i = 0; i < scenes.Length; i++)
      {
        SceneModel scene = scenes[i];

        if (scene.id == id)
        {
          return i;
        }
      }

      return 0;
    }

    /// <summary>
    /// Looks up UI elements by defaultLoadingScreenName and returns the first one that carries a
    /// LoadingScreen component, or null when there is none.
    /// </summary>
    public LoadingScreen defaultLoadingScreen
    {
      get {

        List<UIElement> elements = UIManager.GetUiElements(defaultLoadingScreenName);

        if (elements != null)
        {
          for (int i = 0; i < elements.Count; i++)
          {
            LoadingScreen output = elements[i].GetComponent<LoadingScreen>();

            if (output != null)
            {
              return output;
            }
          }
        }

        return null;
      }
    }

		/// <summary>
		/// Fixed to true, so Kernel always starts its boot tasks on injection.
		/// </summary>
		public bool autoStartTasks
		{
			get
			{
				return true;
			}
		}

    public enum LANGUAGE_CODE {
      DISABLED = 0,
      ES = 1,
      EN = 2,
      DE = 3,
      PT = 4,
      RU = 5,
      IT = 6,
      FR = 7,
      ZH = 8,
      ZH_TW = 9
    }
  }
}
