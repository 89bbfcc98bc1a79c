/*
 * Drives the game's scene flow from one Kernel object. On injection it records the active scene
 * and starts the boot tasks, and it enters that scene's controller once they finish. A main scene
 * change runs as one coroutine: it shows a loading screen, runs the old controller's exit tasks,
 * hides UI, loads the new scene while reporting progress, and runs the new controller's enter
 * tasks. The changingMainScene and enterMainSceneLocked flags and the stored coroutine handles tie
 * EnterScene, RestartScene and StopTasks to that running change.
 */
using UnityEngine;
using System.Collections;
using Zenject;
using zaltanix.kernel;
using System.Collections.Generic;
using DoozyUI;
using UnityEngine.SceneManagement;
using zaltanix.corebase;
using zaltanix.corebase.user;
using System;
using zaltanix.taskmanager;

namespace zaltanix.kernel {
  public class Kernel : MonoBehaviour
  {
    protected static Kernel instance { get; set; }
    public SceneModel currentScene { get; private set; }
    public SceneModel previousScene { get; private set; }
    /// <summary>
    /// changingMainScene is true from the start of a main change until its very end.
    /// enterMainSceneLocked is true only until the new scene has loaded, and while it is set
    /// EnterScene ignores main scene requests.
    /// </summary>
    public bool changingMainScene { get; private set; }
    public bool enterMainSceneLocked { get; private set; }
    
    public TaskManager tasks;
    
    [HideInInspector]
    [Inject]
    public KernelSettings settings;

    [Inject(Id = "localplayer")]
    public UserModel player;

    [Inject]
    public IGameStaticModel gameData;

    /// <summary>
    /// Asking for ILogFilter here makes the container build SimpleLogFilter, whose injection step
    /// applies the log setup.
    /// </summary>
    [Inject]
    private ILogFilter _logFilter;

    Coroutine _exitAndEnterSceneCoroutine;
    Coroutine _startTasksAndWaitCoroutine;
    bool _isLoadingScreenShown;

    [Inject]
    private void OnInject()
    {
      if (instance != null && instance != this)
      {
        // If this isn't the first instance of this object, then it should be
        // destroyed as only one is permited.
        Debug.Log("Duplicated Kernel instance removed.");
        // DestroyImmediate removes the duplicate in the same frame, and the return keeps it from
        // touching instance or scene state.
        DestroyImmediate(gameObject);

        return;
      }

      instance = this;
      
      // Load initial scene.
      // Get current scene
      var currentScene = SceneManager.GetActiveScene();
      var currentSceneName = currentScene.name;
      // Matches by exact scene name; if the active scene is not listed, currentScene stays unset.
      var actualScene = settings.GetSceneByName(currentSceneName);
      if (actualScene != null)
      {
        this.currentScene = actualScene;
      }
      else
      {
        Debug.LogWarning("The initial scene isn't defined in KernelSettings. Add it to fix the error.");
      }

      // autoStartTasks always returns true, so the boot tasks always start here.
      if (settings.autoStartTasks)
      {
        StartTasks ();
      }
    }
    
    public void EnterScene(int sceneId)
    {
      SceneModel scene = settings.GetSceneById(sceneId);
      if (scene != null)
      {
        EnterScene(scene);
      } else
      {
        Debug.LogError("The scene doesn't exist, id: " + sceneId);
      }
    }

    public void EnterScene(SceneModel newScene)
    {
      // If the scene is additive and has no parent controller, then
      // it will call the scene controller inside
      if (string.IsNullOrEmpty(newScene.sceneControllerName) && newScene.isAdditive)
      {
        StartCoroutine(EnterSecondaryScene(newScene));
      // If it has a parent controller, and has a parent, restap its
      // scene controller before entering the new scene.
      } else
      {
        if (enterMainSceneLocked)
        {
          Debug.LogError("EnterScene ignored, already changing scene");
          return;
        }

        // Already changing scene -> Then stop it.
        if (_exitAndEnterSceneCoroutine != null)
        {
          // A running change sets the lock in its first step, so it can only be stopped here after
          // its scene has loaded, while the new scene's enter tasks run or the loading screen
          // closes.
          StopCoroutine(_exitAndEnterSceneCoroutine);
          _exitAndEnterSceneCoroutine = null;
        }

        _exitAndEnterSceneCoroutine = StartCoroutine(ExitAndEnterMainScene(newScene));
      }
    }

    /// <summary>
    /// previousScene must already have been set by an earlier main change. Both branches re-enter
    /// it; the first also stops a change in progress and clears its flags so that EnterScene
    /// accepts the request.
    /// </summary>
    public void RestartScene()
    {
      if (changingMainScene)
      {
        if (_exitAndEnterSceneCoroutine != null)
        {
          StopCoroutine(_exitAndEnterSceneCoroutine);
          _exitAndEnterSceneCoroutine = null;
        }

        changingMainScene = false;
        // The stopped change may not have reached its unlock.
        enterMainSceneLocked = false;

        EnterScene(previousScene);
      } else
      {
        EnterScene (previousScene);
      }
    }

    /// <summary>
    /// After it shows the loading screen, ExitAndEnterMainScene waits for this flag, so a change
    /// goes no further until this is called. The change clears the flag again when it ends.
    /// </summary>
    public void MarksLoadingScreenAsShown() {
      _isLoadingScreenShown = true;
    }

    IEnumerator ExitAndEnterMainScene (SceneModel newScene)
    {
      changingMainScene = true;
      enterMainSceneLocked = true;
      previousScene = currentScene;
      currentScene.loadProgress = 0.0f;
      currentScene = newScene;

      LoadingScreen loadingScreen = null;
      UIElement loadingElement = null;

      // A change from or to the initial scene skips the loading screen and the UI clean-up. With
      // initialSceneId 0, a change from 0 to 3 shows nothing, while a change from 3 to 5 shows the
      // screen.
      bool isStartSceneTransition = previousScene.id == settings.initialSceneId || newScene.id == settings.initialSceneId;

      if (!isStartSceneTransition) {
        // Show loading screen
        loadingScreen = settings.defaultLoadingScreen;
        loadingElement = loadingScreen.GetComponent<UIElement>();
        loadingElement.startHidden = false;

        loadingElement.gameObject.SetActive(true);
        loadingElement.Show(false);

        while (!_isLoadingScreenShown)
        {
          yield return null;
        }
      }      
      
      // Get and call the exit function
      SceneController sceneController = previousScene.sceneController;
      if (sceneController != null)
      {
        yield return sceneController.ExitAndWait();
      }

      if (!isStartSceneTransition) {
        // Hide all visible panels
        var elementNames = UIManager.GetVisibleUIElementElementNames();

        for (int i = 0; i < elementNames.Count; i++)
        {
          var element = elementNames[i];

          if (element != settings.defaultLoadingScreenName) {
            UIManager.HideUiElement(element, true, true);
          }
        }

        UIManager.ClearNavigationHistory();
      }
      
      Resources.UnloadUnusedAssets();
      GC.Collect();

      // If the scene to enter isn't loaded, then loads it.
      if (!SceneManager.GetSceneByName(newScene.sceneName).isLoaded)
      {

        // With a loading screen, the load runs as its own coroutine so that this one can pass
        // loadProgress to the screen each frame. SceneLoad sets progress to 1.0 when it finishes,
        // which ends the loop.
        if (loadingScreen != null)
        {
          StartCoroutine(SceneLoad.LoadScene (newScene));

          // Update loading screen for the user.
          while (newScene.loadProgress < 1.0f)
          {
            loadingScreen.SetProgress(newScene.loadProgress);
            yield return null;
          }

          loadingScreen.SetProgress (1.0f);
        }
        else
        {
          yield return StartCoroutine(SceneLoad.LoadScene (newScene));
        }
      }

      // Unlocking before the enter tasks lets EnterScene replace this change while they run.
      enterMainSceneLocked = false;

      // Get and call the enter function
      if(newScene.id != settings.initialSceneId ){
      SceneController newSceneController = newScene.sceneController;
      if (newSceneController != null)
      {
        yield return newSceneController.EnterAndWait();
      }
      }
      
      // Hide loading screen
      if (loadingElement != null)
      {
        loadingElement.Hide(false);
      }
      _isLoadingScreenShown = false;

      newScene.loadProgress = 0.0f;
      changingMainScene = false;
    }

    IEnumerator EnterSecondaryScene(SceneModel newScene)
    {
      yield return SceneLoad.LoadScene (newScene);
    }

    IEnumerator StartTasksAndWait()
    {
      tasks.StartTasks();

      while (!tasks.bootCompleted)
      {
        yield return null;
      }

      // A missing scene or controller shows up as an exception here and is logged as a warning
      // instead of stopping the kernel.
      try {
        SceneController controller = currentScene.sceneController;
        controller.Enter();
      } catch(Exception e)
      {
        Debug.LogWarning ("Unable to enter current scene from kernel: " + e.ToString());
      }
    }

		public void StartTasks()
		{
      _startTasksAndWaitCoroutine = StartCoroutine(StartTasksAndWait ());
		}

		public void StopTasks()
		{
			// Stopping the wait first means the current scene's controller is not entered after
			// its tasks are stopped.
			if (_startTasksAndWaitCoroutine != null)
			{
				StopCoroutine (_startTasksAndWaitCoroutine);
				_startTasksAndWaitCoroutine = null;
			}

			tasks.StopTasks();
			currentScene.sceneController.StopTasks();
		}
  }
}
