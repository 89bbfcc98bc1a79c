// The scenes of the game, built in code: each builder creates what the Unity scene would hold, with the
// fields the inspector would set, in the shortest form.
using System.Collections.Generic;
using DoozyUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using zaltanix.corebase;
using zaltanix.coreserver;
using zaltanix.kernel;
using zaltanix.localpushnotification;
using zaltanix.taskmanager;
using Zaltanix.Game.Installers;
using Zaltanix.Zombies.Installers;

namespace Zaltanix.Host
{
  /// <summary>
  /// Scene names, ids and controller names come from Table, and Register hands one builder per
  /// scene name to SceneManager and a ProjectContext builder to Resources.
  /// </summary>
  public static class Scenes
  {
    /// <summary>
    /// Each name appears both in Table and in a SceneManager.AddBuilder call in Register, so
    /// renaming one scene means changing it here only.
    /// </summary>
    public const string Boot = "Boot", Main = "Main", Battle = "Battle";

    /// <summary>The scene table of the KernelSettings asset.</summary>
    public static SceneModel[] Table()
    {
      // Ids follow this order, 0 to 2, and BuildProjectContext sets initialSceneId to 0, which is
      // Boot. Boot alone loads SYNC; Main and Battle load ASYNC.
      return new[]
      {
        Scene(Boot, 0, "BootSceneController", SceneModel.LOAD_TYPE.SYNC),
        Scene(Main, 1, "MainSceneController", SceneModel.LOAD_TYPE.ASYNC),
        Scene(Battle, 2, "BattleSceneController", SceneModel.LOAD_TYPE.ASYNC),
      };
    }

    static SceneModel Scene(string name, int id, string controller, SceneModel.LOAD_TYPE load)
    {
      return new SceneModel { sceneName = name, id = id, sceneControllerName = controller, loadType = load };
    }

    /// <summary>Registers the ProjectContext prefab and one builder per scene.</summary>
    public static void Register()
    {
      // The key matches the name BuildProjectContext gives its root prefab.
      Resources.Add("ProjectContext", BuildProjectContext);
      UIScenes.Register();
      ViewsScenes.Register();
      BaseCampScenes.RegisterTests();
      Services.Register();
      // Boot's only enter task is TaskEnterScene with Main as its sceneName.
      SceneManager.AddBuilder(Boot, () => BuildScene("BootSceneController", tasks => tasks.AddComponent<TaskEnterScene>().sceneName = Main));
      // Built inside out: BuildScene makes the context and controller with Main's enter tasks
      // (inactivity check, show the main menu, then hide the popups), and then ViewsScenes,
      // BaseCampScenes and CharactersScenes each take that SceneContext in turn and return it.
      SceneManager.AddBuilder(Main, () => CharactersScenes.Build(BaseCampScenes.Build(ViewsScenes.AddToMain(BuildScene("MainSceneController", tasks => { tasks.AddComponent<TaskEnableInactivityCheck>(); tasks.AddComponent<zaltanix.ui.TaskShowMenus>().menuNames = new[] { UIScenes.MainMenu }; ReadyPopups(tasks); })))));
      SceneManager.AddBuilder(Battle, () => BattleScenes.Build(BuildScene("BattleSceneController", BattleScenes.EnterTasks)));
    }

    /// <summary>The popups the game takes ready (GetMenuNow) are loaded, hidden, as the main scene enters.</summary>
    static void ReadyPopups(GameObject tasks)
    {
      // Added after TaskShowMenus in Main's enter list, so it comes last there. It names the
      // store's Loading menu and the Confirmation menu, and isInstantAction is set for it.
      var hide = tasks.AddComponent<zaltanix.ui.TaskHideMenus>();
      hide.menuNames = new[] { StoreScenes.Loading, UIScenes.Confirmation };
      hide.isInstantAction = true;
    }

    /// <summary>
    /// A null parent leaves the object at the scene root. Passing false to SetParent keeps the new
    /// object's local position, rotation and scale instead of its world ones.
    /// </summary>
    public static GameObject Child(Transform parent, string name)
    {
      var go = new GameObject(name);
      if (parent != null) go.transform.SetParent(parent, false);
      return go;
    }

    /// <summary>What lives for the whole run (DontDestroyOnLoad): the kernel, the restart manager, the
    /// loading screen and the project-wide installers.</summary>
    static Object BuildProjectContext()
    {
      var root = UnityEngine.Assets.Prefab("ProjectContext");
      var context = root.AddComponent<ProjectContext>();

      // elementName of the loading UIElement below is copied from defaultLoadingScreenName, so the
      // two stay equal.
      var settings = ScriptableObject.CreateInstance<KernelSettings>();
      settings.scenes = Table();
      settings.initialSceneId = 0;
      settings.defaultLoadingScreenName = "LoadingScreen";
      var gameSettings = ScriptableObject.CreateInstance<Zaltanix.Zombies.Settings.ZombiesGameSettings>();
      gameSettings.APP_VERSION = 1.0f;
      var serverSettings = Server.Settings();
      var webCallEngine = Child(root.transform, "WebCallEngine").AddComponent<zaltanix.coreserver.engine.WebCallEngine>();

      var kernel = Child(root.transform, "Kernel").AddComponent<zaltanix.kernel.Kernel>();
      var boot = Child(kernel.transform, "BootTasks");
      kernel.tasks = boot.AddComponent<TaskManager>();
      boot.AddComponent<TaskInitLocale>();
      boot.AddComponent<TaskLogin>();
      boot.AddComponent<TaskInitControllers>();
      // The service boot tasks go in after TaskInitControllers and before TaskEnterInitialScene
      // and the 0.5 second TaskWait.
      Services.AddBootTasks(boot);
      boot.AddComponent<TaskEnterInitialScene>();
      boot.AddComponent<TaskWait>().secondsToWait = 0.5f;

      // The restart list stops the web call engine and the kernel, enters the initial scene and
      // starts the kernel again. The inactivity list holds only TaskRestart.
      var restart = Child(root.transform, "RestartManager").AddComponent<RestartManager>();
      var restartTasks = Child(restart.transform, "RestartTasks");
      restart.restartTasks = restartTasks.AddComponent<TaskManager>();
      restartTasks.AddComponent<TaskStopWebCallEngine>();
      restartTasks.AddComponent<TaskStopKernel>();
      restartTasks.AddComponent<TaskEnterInitialScene>();
      restartTasks.AddComponent<TaskStartKernel>();
      var inactivityTasks = Child(restart.transform, "InactivityTasks");
      restart.inactivityTasks = inactivityTasks.AddComponent<TaskManager>();
      inactivityTasks.AddComponent<TaskRestart>();

      var notifications = Child(root.transform, "LocalPushNotificationApi").AddComponent<LocalPushNotificationApi>();

      // The loading screen starts hidden. Its in-animation start and finish events go to
      // LoadingScreen's handlers.
      var loading = Child(root.transform, "LoadingScreen");
      var element = loading.AddComponent<UIElement>();
      element.elementName = settings.defaultLoadingScreenName;
      element.startHidden = true;
      var loadingScreen = loading.AddComponent<LoadingScreen>();
      element.onInAnimationsStart.AddListener(loadingScreen.OnInAnimationStart);
      element.onInAnimationsFinish.AddListener(loadingScreen.OnInAnimationFinish);

      // The installers receive the objects built above: the settings, kernel, restart manager,
      // notification API and game settings for the kernel installer, and the server settings and
      // web call engine for the server installer.
      var kernelInstaller = root.AddComponent<DIKernelInstaller>();
      kernelInstaller.settings = settings;
      kernelInstaller.kernel = kernel;
      kernelInstaller.restartManager = restart;
      kernelInstaller.notificationApi = notifications;
      kernelInstaller.gameSettings = gameSettings;
      var serverInstaller = root.AddComponent<DICoreServerInstaller>();
      serverInstaller.settings = serverSettings;
      serverInstaller.webCallEngine = webCallEngine;
      // The core installers come first in this list. The AddRange calls, Services.AddTo and
      // Server.AddUser below append after them, and CoreLibsScenes and CharactersScenes also
      // receive the context.
      context.Installers = new List<MonoInstaller>
      {
        kernelInstaller,
        root.AddComponent<DIMessageBusInstaller>(),
        root.AddComponent<DIJsonInstaller>(),
        serverInstaller,
        root.AddComponent<DIUserInstaller>(),
        root.AddComponent<DIGameModelInstaller>(),
        UIScenes.ProjectInstaller(root),
      };
      CoreLibsScenes.Install(root, context);
      CharactersScenes.Install(root, context);
      context.Installers.AddRange(BuildingsScenes.Installers(root));
      context.Installers.AddRange(QuestsScenes.Installers(root));
      context.Installers.AddRange(ArenasScenes.Installers(root));
      Services.AddTo(root, context.Installers);
      context.Installers.AddRange(ViewsScenes.Installers(root));
      Server.AddUser(root, context.Installers);
      return root;
    }

    /// <summary>A scene: its SceneContext and its SceneController with enter and exit task lists.</summary>
    static SceneContext BuildScene(string controllerName, System.Action<GameObject> enterTasks)
    {
      // The context and the controller are two separate root objects. Only the context is
      // returned, and the callers in Register build the rest of the scene from it.
      var context = new GameObject("SceneContext").AddComponent<SceneContext>();
      UIScenes.AddSceneUI(context);
      var controller = new GameObject(controllerName).AddComponent<SceneController>();
      var enter = Child(controller.transform, "EnterTasks");
      controller.enterTasks = enter.AddComponent<TaskManager>();
      // The caller's enter tasks go on the EnterTasks child after its TaskManager is added.
      enterTasks(enter);
      // The exit task list is left empty here.
      controller.exitTasks = Child(controller.transform, "ExitTasks").AddComponent<TaskManager>();
      return context;
    }
  }
}
