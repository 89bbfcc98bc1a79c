/*
 * Tests the Kernel's boot, scene changes, boot-task components, restarts and message bus on the
 * simulated engine. Game.Boot returns the kernel once Main has been entered. Tests then advance
 * frames with Engine.Step, Steps or StepUntil, and each StepUntil gives up after a frame limit.
 * Tasks builds a TaskManager object with the given task components and injects them through the
 * project container before StartTasks runs them. AssertRestarted expects a pass through the Boot
 * scene and a return to Main with no scene change pending.
 */
using System.Linq;
using DoozyUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zaltanix.Host;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zenject;
using zaltanix.corebase;
using zaltanix.kernel;
using zaltanix.taskmanager;

namespace ZaltanixTests
{
  public class KernelTests
  {
    /// <summary>
    /// The project context's container, which Tasks and the duplicate-kernel test inject into.
    /// </summary>
    static DiContainer Container { get { return ProjectContext.Instance.Container; } }

    /// <summary>
    /// Matches UI elements by name among the visible ones.
    /// </summary>
    static bool Visible(string element) { return UIManager.GetVisibleUIElementElementNames().Contains(element); }

    [Fact]
    public void BootRunsTheBootTasksAndEntersTheMainScene()
    {
      var kernel = Game.Boot();
      Assert.Equal(Scenes.Main, SceneManager.GetActiveScene().name);
      // Main has id 1; the tests that follow use id 2 for Battle.
      Assert.Equal(1, kernel.currentScene.id);
      Assert.False(kernel.changingMainScene);
    }

    [Fact]
    public void ASecondKernelDestroysItself()
    {
      var kernel = Game.Boot();
      var second = new GameObject("Kernel2").AddComponent<zaltanix.kernel.Kernel>();
      // Injection makes the second kernel destroy itself; Unity's == reports a destroyed object as
      // null, while the first kernel lives on.
      Container.Inject(second);
      Assert.True(Game.Logged("Duplicated Kernel instance removed."));
      Assert.True(second == null);
      Assert.True(kernel != null);
    }

    [Fact]
    public void EnterSceneShowsTheLoadingScreenLoadsWithProgressAndHidesIt()
    {
      var kernel = Game.Boot();
      var loading = kernel.settings.defaultLoadingScreen;
      // One frame after a change starts, the loading screen is visible and entry to the main scene
      // is locked.
      kernel.EnterScene(2);
      Engine.Step();
      Assert.True(Visible("LoadingScreen"));
      Assert.True(kernel.enterMainSceneLocked);

      // A request during a change is dropped with a log line.
      kernel.EnterScene(1);
      Assert.True(Game.Logged("EnterScene ignored, already changing scene"));

      Assert.True(Engine.StepUntil(() => !kernel.changingMainScene, 200));
      Assert.Equal(Scenes.Battle, SceneManager.GetActiveScene().name);
      // Progress reaches 1.0 and Main is remembered as the previous scene.
      Assert.Equal(1.0f, loading.progress);
      Assert.Equal(Scenes.Main, kernel.previousScene.sceneName);
      // The loading screen needs a few more frames to hide.
      Engine.Steps(5);
      Assert.False(Visible("LoadingScreen"));

      kernel.RestartScene();
      Assert.True(Engine.StepUntil(() => !kernel.changingMainScene && SceneManager.GetActiveScene().name == Scenes.Main, 200));

      // A restart while a change still loads goes back, and scenes can be entered after it.
      kernel.EnterScene(2);
      Engine.Step();
      kernel.RestartScene();
      Assert.True(Engine.StepUntil(() => !kernel.changingMainScene, 200));
      Assert.Equal(Scenes.Main, SceneManager.GetActiveScene().name);
      kernel.EnterScene(2);
      Assert.True(Engine.StepUntil(() => !kernel.changingMainScene && SceneManager.GetActiveScene().name == Scenes.Battle, 200));
    }

    [Fact]
    public void EnterSceneWaitsForTheLoadingScreenToBeShown()
    {
      var kernel = Game.Boot();
      kernel.EnterScene(2);
      // One frame short of the show animation, the change has not started, so Main and its
      // controller are still there.
      Engine.Steps(UIElement.animationFrames - 1);
      Assert.Equal(Scenes.Main, kernel.previousScene.sceneName);
      Assert.NotNull(GameObject.Find("MainSceneController"));
      Assert.True(Engine.StepUntil(() => GameObject.Find("BattleSceneController") != null, 200));
    }

    [Fact]
    public void AnUnknownSceneIdIsLoggedAndAnAdditiveSceneLoadsBesideTheCurrentOne()
    {
      var kernel = Game.Boot();
      // Id 99 has no scene; only the log line is checked.
      kernel.EnterScene(99);
      Assert.True(Game.Logged("The scene doesn't exist, id: 99"));

      // AddBuilder makes Overlay a scene made of one object; loading it additively leaves Main
      // active and current.
      SceneManager.AddBuilder("Overlay", () => new GameObject("OverlayObject"));
      kernel.EnterScene(new SceneModel { sceneName = "Overlay", id = 7, loadType = SceneModel.LOAD_TYPE.ADDITIVE_ASYNC });
      Engine.Steps(5);
      Assert.True(SceneManager.GetSceneByName("Overlay").isLoaded);
      Assert.Equal(Scenes.Main, SceneManager.GetActiveScene().name);
      Assert.Equal(Scenes.Main, kernel.currentScene.sceneName);
      Assert.NotNull(GameObject.Find("OverlayObject"));
    }

    /// <summary>
    /// The manager is added first and the tasks follow in the given order; injection waits until
    /// all are added, so every component, the manager included, is injected.
    /// </summary>
    static TaskManager Tasks(params System.Type[] taskTypes)
    {
      var go = new GameObject("Tasks");
      var manager = go.AddComponent<TaskManager>();
      foreach (var t in taskTypes) go.AddComponent(t);
      foreach (var mb in go.GetComponents<MonoBehaviour>()) Container.Inject(mb);
      return manager;
    }

    [Fact]
    public void TaskWaitCompletesAfterItsSecondsAndTheListReportsProgress()
    {
      Game.Boot();
      var manager = Tasks(typeof(TaskWait), typeof(TaskEnableInactivityCheck));
      // With a 1-second wait, progress is 0 at the start, 10 frames are not enough, and within 40
      // more it is done at 1.
      manager.GetComponent<TaskWait>().secondsToWait = 1f;
      manager.StartTasks();
      Assert.Equal(0f, manager.GetBootProgress());
      Engine.Steps(10);
      Assert.False(manager.bootCompleted);
      Assert.True(Engine.StepUntil(() => manager.bootCompleted, 40));
      Assert.Equal(1f, manager.GetBootProgress());
    }

    [Fact]
    public void TaskEnterSceneEntersByNameOrByIdAndTaskUnloadSceneUnloads()
    {
      var kernel = Game.Boot();
      var manager = Tasks(typeof(TaskEnterScene));
      var task = manager.GetComponent<TaskEnterScene>();
      // Id 2 enters Battle; the next manager enters Main by name.
      task.sceneId = 2;
      manager.StartTasks();
      Assert.True(Engine.StepUntil(() => SceneManager.GetActiveScene().name == Scenes.Battle && !kernel.changingMainScene, 200));

      manager = Tasks(typeof(TaskEnterScene));
      manager.GetComponent<TaskEnterScene>().sceneName = Scenes.Main;
      manager.StartTasks();
      Assert.True(Engine.StepUntil(() => SceneManager.GetActiveScene().name == Scenes.Main && !kernel.changingMainScene, 200));

      SceneManager.AddBuilder("Overlay", () => new GameObject("OverlayObject"));
      // Overlay is loaded directly, and TaskUnloadScene must unload it within 10 frames.
      SceneManager.LoadScene("Overlay", LoadSceneMode.Additive);
      Engine.Step();
      manager = Tasks(typeof(TaskUnloadScene));
      manager.GetComponent<TaskUnloadScene>().sceneName = "Overlay";
      manager.StartTasks();
      Assert.True(Engine.StepUntil(() => manager.bootCompleted, 10));
      Assert.False(SceneManager.GetSceneByName("Overlay").isLoaded);
    }

    [Fact]
    public void TaskInitLocaleUsesTheForcedLanguageOrTheDevicesAndRunsOnce()
    {
      var kernel = Game.Boot();
      // Forced Spanish gives "Aceptar", and the task marks itself as not to run again.
      kernel.settings.forcedLanguage = KernelSettings.LANGUAGE_CODE.ES;
      var manager = Tasks(typeof(TaskInitLocale));
      manager.StartTasks();
      Assert.Equal("Aceptar", Language.Get("UI_ACCEPT", "UI"));
      Assert.True(manager.GetComponent<TaskInitLocale>().dontRunAgain);

      kernel.settings.forcedLanguage = KernelSettings.LANGUAGE_CODE.DISABLED;
      Application.systemLanguage = SystemLanguage.English;
      // Rerunning the same manager keeps Spanish despite the English device language; only a new
      // task instance switches to English.
      manager.StartTasks();
      Assert.Equal("Aceptar", Language.Get("UI_ACCEPT", "UI"));
      manager = Tasks(typeof(TaskInitLocale));
      manager.StartTasks();
      Assert.Equal("Accept", Language.Get("UI_ACCEPT", "UI"));
    }

    [Fact]
    public void StopAndStartKernelTasksRerunTheBootList()
    {
      var kernel = Game.Boot();
      // Stopping clears the kernel's bootCompleted, and starting reruns the boot list within 100
      // frames.
      var stop = Tasks(typeof(TaskStopKernel));
      stop.StartTasks();
      Assert.False(kernel.tasks.bootCompleted);
      var start = Tasks(typeof(TaskStartKernel));
      start.StartTasks();
      Assert.True(Engine.StepUntil(() => kernel.tasks.bootCompleted, 100));
    }

    static void AssertRestarted(zaltanix.kernel.Kernel kernel)
    {
      // 20 frames to reach Boot, then up to 300 to be back in Main.
      Assert.True(Engine.StepUntil(() => SceneManager.GetActiveScene().name == Scenes.Boot, 20));
      Assert.True(Engine.StepUntil(() => SceneManager.GetActiveScene().name == Scenes.Main && !kernel.changingMainScene, 300));
    }

    [Fact]
    public void ASyncErrorOnTheGlobalBusRestartsTheGame()
    {
      var kernel = Game.Boot();
      // A SyncErrorEvent with code 5 on the bus is logged and restarts the game.
      Container.Resolve<IMessageBus>().Notify<SyncErrorEvent>(new SyncErrorEvent(5));
      Assert.True(Game.Logged("Sync Error event received"));
      AssertRestarted(kernel);
    }

    [Fact]
    public void NoInputForTheInactivityDurationRunsTheInactivityTasksOnce()
    {
      var kernel = Game.Boot();
      var restart = Container.Resolve<RestartManager>();
      Assert.False(restart.isInactivityCheckDisabled);
      // A press 5 seconds before the limit resets the clock, so 10 more seconds do not trigger the
      // restart; a full idle period does, turning the check off before the restart.
      Time.Skip(kernel.settings.maxInactivityDuration - 5);
      Engine.Step();
      Input.Press(0);
      Engine.Step();
      Input.Release(0);
      Time.Skip(10);
      Engine.Steps(2);
      Assert.False(restart.isInactivityCheckDisabled);
      Time.Skip(kernel.settings.maxInactivityDuration);
      Engine.Step();
      Assert.True(restart.isInactivityCheckDisabled);
      AssertRestarted(kernel);
    }

    [Fact]
    public void APauseLongerThanTheLimitRestartsOnResume()
    {
      var kernel = Game.Boot();
      // The pause length is counted in frames: limit seconds divided by the frame step.
      int frames = (int)(kernel.settings.maxMinimizedDuration / Time.step);
      Program.Run("pause");
      // 300 frames under the limit resumes without a restart; 150 frames over restarts and sends a
      // new login.
      Program.Run("frames " + (frames - 300));
      Program.Run("resume");
      Program.Run("frames 5");
      Assert.Equal(Scenes.Main, SceneManager.GetActiveScene().name);

      int logins = Server.Instance.Received.Count(r => r.Key == "login");
      Program.Run("pause");
      Program.Run("frames " + (frames + 150));
      Program.Run("resume");
      AssertRestarted(kernel);
      Assert.True(Server.Instance.Received.Count(r => r.Key == "login") > logins);
    }

    /// <summary>
    /// n tells one delivery from another.
    /// </summary>
    class Ping : IMessageBusEvent { public int n; }

    [Fact]
    public void TheBusDeliversGlobalThenLocalAndDropsAThrowingHandler()
    {
      Game.Boot();
      var bus = Container.Resolve<IMessageBus>();
      var global = Container.Resolve<IMessageBusGlobalSubscriber>();
      Assert.Same(bus, global);
      var heard = new System.Collections.Generic.List<string>();
      System.Action<IMessageBusEvent> onGlobal = e => heard.Add("global " + ((Ping)e).n);
      System.Action<IMessageBusEvent> onLocal = e => heard.Add("local " + ((Ping)e).n);
      int thrown = 0;
      System.Action<IMessageBusEvent> bad = e => { thrown++; throw new System.InvalidOperationException(); };
      // The local handler is subscribed before the global one, yet each notify reaches global
      // first; the throwing handler runs only once over two notifies.
      global.Subscribe<Ping>(onLocal);
      global.SubscribeToGlobalBus<Ping>(onGlobal);
      global.Subscribe<Ping>(bad);
      bus.Notify<Ping>(new Ping { n = 1 });
      bus.Notify<Ping>(new Ping { n = 2 });
      Assert.Equal(new[] { "global 1", "local 1", "global 2", "local 2" }, heard);
      Assert.Equal(1, thrown);

      // With both handlers removed, notifying 3 adds nothing and the count stays at 4.
      global.UnSubscribeFromGlobalBus<Ping>(onGlobal);
      global.UnSubscribe<Ping>(onLocal);
      bus.Notify<Ping>(new Ping { n = 3 });
      Assert.Equal(4, heard.Count);
    }
  }
}
