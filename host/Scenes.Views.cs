// The views' part of the scenes: the icon manager of the whole game; in the main scene the resources HUD, the
// chat, the snapshot camera with its blur, the version label and the notifications of the scene's UI; and the
// "TestChat" scene of the in-game chat test.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using zaltanix.core.game.chat;
using zaltanix.game.ui;
using Zaltanix.Core.ImageEffects;
using Zaltanix.Tests.Chat;
using Zaltanix.Zombies.Controllers.Resources;
using Zaltanix.Zombies.Installers;
using Zaltanix.Zombies.Model.Resources;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Utils.Data;

namespace Zaltanix.Host
{
  /// <summary>
  /// Static class that assembles the view pieces: a test chat scene builder, the project-wide icon
  /// manager, and the main scene's views.
  /// </summary>
  public static class ViewsScenes
  {
    /// <summary>The icons the inspector would list: a blank placeholder per resource and arena pin.</summary>
    public static readonly string[] Icons = { "supplies", "materials", "gems", "elo", "pin_tutorial", "pin_arena_1" };

    public static void Register()
    {
      // The TestChat scene builder creates its own SceneContext, so the test installer, the chat
      // controller and the message factory are all bound in that scene only.
      SceneManager.AddBuilder("TestChat", () =>
      {
        var context = new GameObject("SceneContext").AddComponent<SceneContext>();
        var installer = context.gameObject.AddComponent<TestChatInstaller>();
        installer.chatSettings = ScriptableObject.CreateInstance<ChatSettings>();
        installer.chatController = new GameObject("Chat").AddComponent<ChatController>();
        context.Installers.Add(installer);
        new GameObject("TestChatMessagesFactory").AddComponent<TestChatMessagesFactory>();
      });
    }

    /// <summary>The project-wide installers: the icon manager.</summary>
    public static IEnumerable<MonoInstaller> Installers(GameObject root)
    {
      // Index i pairs each name in Icons with its node. The six names give six nodes, each with a
      // blank Sprite named after its icon.
      var icons = Scenes.Child(root.transform, "IconManager").AddComponent<IconManager>();
      icons.icons = new IconManager.IconManagerNode[Icons.Length];
      for (int i = 0; i < Icons.Length; i++)
        icons.icons[i] = new IconManager.IconManagerNode { name = Icons[i], sprite = new Sprite { name = Icons[i] } };
      var installer = root.AddComponent<DIIconManagerInstaller>();
      installer.iconManager = icons;
      return new MonoInstaller[] { installer };
    }

    /// <summary>The main scene's ranking, quests, arenas, tutorial, resources HUD, chat, snapshot camera, version label and notifications.</summary>
    public static SceneContext AddToMain(SceneContext context)
    {
      // Both lookups below go by root name. The scene needs a root named "UI", as
      // UIScenes.AddSceneUI creates, and one named "MainSceneController" that has an "EnterTasks"
      // child.
      var roots = context.gameObject.scene.GetRootGameObjects();
      var ui = System.Array.Find(roots, go => go.name == "UI");
      // The ranking and quests builders add their installers to this same context before the chat
      // and snapshot camera installers are added below.
      RankingScenes.AddToMain(context, ui);
      QuestsScenes.AddToMain(context, ui);
      ArenasScenes.AddToMain(context);
      TutorialScenes.AddToMain();
      // One resource row prefab serves as the HUD pool's prefab; TaskShowResources later takes a
      // row from this pool for each of the player's resources.
      var resource = UnityEngine.Assets.Prefab("ResourceView");
      var resourceView = resource.AddComponent<Zaltanix.Zombies.Views.Resources.ResourceView>();
      resourceView.amountLabel = Scenes.Child(resource.transform, "Amount").AddComponent<TextMeshProUGUI>();
      resourceView.iconImage = Scenes.Child(resource.transform, "Icon").AddComponent<UnityEngine.UI.Image>();
      resourceView.progressBar = Scenes.Child(resource.transform, "Bar").AddComponent<UnityEngine.UI.Slider>();
      resourceView.particles = Scenes.Child(resource.transform, "Particles").AddComponent<ParticleSystem>();
      resourceView.tweenDuration = 0.5f;
      var resources = Scenes.Child(ui.transform, "ResourcesUIController");
      var resourcesPool = resources.AddComponent<Zaltanix.Core.Game.Utils.Pools.ObjectPool>();
      resourcesPool.prefab = resource;
      var hud = resources.AddComponent<ResourcesUIController>();
      hud.pool = resourcesPool;
      // The HUD is handed to an enter task, not shown here, so its rows appear only when the main
      // scene's enter tasks run.
      System.Array.Find(roots, go => go.name == "MainSceneController").transform.Find("EnterTasks").gameObject.AddComponent<TaskShowResources>().resources = hud;
      var chat = new GameObject("Chat");
      var chatInstaller = context.gameObject.AddComponent<DIChatInstaller>();
      chatInstaller.chatSettings = ScriptableObject.CreateInstance<ChatSettings>();
      // The chat installer's messages controller is set further down from ChatScenes.AddToMain,
      // which also creates the scene's chat button.
      chatInstaller.chatController = chat.AddComponent<ChatController>();
      context.Installers.Add(chatInstaller);

      var snapshot = new GameObject("SnapshotCamera");
      snapshot.AddComponent<Camera>();
      var blur = snapshot.AddComponent<BlurEffect>();
      blur.blurMaterial = new Material((Material)null) { name = "Blur" };
      blur.iterations = 2;
      blur.downResolution = 1;
      var cameraInstaller = context.gameObject.AddComponent<DISnapshotCameraInstaller>();
      cameraInstaller.camera = snapshot.AddComponent<SnapshotCamera>();
      context.Installers.Add(cameraInstaller);

      ui.AddComponent<UINotificationController>();
      // This call builds the own and other message row pools under a new ChatMessages object and
      // wires the chat button on the UI to open the chat menu.
      chatInstaller.chatMessagesController = ChatScenes.AddToMain(ui);
      var version = Scenes.Child(ui.transform, "Version");
      version.AddComponent<TextMeshProUGUI>();
      version.AddComponent<VersionLabel>();
      return context;
    }

    /// <summary>The main scene's enter task that shows the HUD: a resource view per resource of the player.</summary>
    public class TaskShowResources : zaltanix.taskmanager.Task
    {
      public ResourcesUIController resources;
      /// <summary>
      /// Bound under the "localplayer" id; its resources keys decide which views the HUD shows.
      /// </summary>
      [Inject(Id = "localplayer")] zaltanix.corebase.user.UserModel _user;
      [Inject] Zaltanix.Game.GameStaticModel _catalog;

      /// <summary>
      /// Initializes the HUD, then shows one view per resource key the player holds, with the
      /// catalog's definition under the HUD's transform; a player holding supplies and gems gets
      /// two views. The task then completes at once, without waiting on anything.
      /// </summary>
      protected override void DoStart()
      {
        resources.Initialize();
        foreach (var id in _user.resources.Keys) resources.Show(new Resource(_catalog.GetResource(id)), resources.transform);
        Complete();
      }
    }
  }
}
