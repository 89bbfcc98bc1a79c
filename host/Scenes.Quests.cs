// The quests part of the ProjectContext (the quest warehouses and factories), and the push token
// service that lives beside it for the whole run; in the main scene, the quest views and the button that shows them.
using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Core.Game.Base.Installers;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix.game.remotepush;
using zaltanix.kernel;
using TMPro;
using UnityEngine.UI;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Zombies.Controllers.Quests;
using Zaltanix.Zombies.Views.Quests;
using Zenject;

namespace Zaltanix.Host
{
  public static class QuestsScenes
  {
    public static IEnumerable<MonoInstaller> Installers(GameObject root)
    {
      // The GameSettings asset's sender id of the app's push project.
      root.GetComponent<DIKernelInstaller>().gameSettings.GOOGLE_SENDER_ID = "zaltanix-host";
      Scenes.Child(root.transform, "PushTokenRequestService").AddComponent<PushTokenRequestService>();
      return new MonoInstaller[] { root.AddComponent<DIQuestsInstaller>() };
    }
      /// <summary>The main scene's quest views (the group's view, hidden, and the pool of its quests' views) and
    /// the quests button, which shows the player's quest group.</summary>
    public static void AddToMain(SceneContext context, GameObject ui)
    {
      var row = UnityEngine.Assets.Prefab("QuestView");
      var quest = row.AddComponent<QuestView>();
      quest.descriptionLabel = Scenes.Child(row.transform, "Description").AddComponent<TextMeshProUGUI>();
      quest.progressLabel = Scenes.Child(row.transform, "Progress").AddComponent<TextMeshProUGUI>();
      quest.claimButton = Scenes.Child(row.transform, "ClaimButton").AddComponent<Button>();
      quest.claimButton.onClick.AddListener(quest.OnClaimButtonClicked);
      var quests = new GameObject("QuestController");
      var pool = quests.AddComponent<ObjectPool>();
      pool.prefab = row;
      pool.sceneContext = context;
      var installer = context.gameObject.AddComponent<DIQuestControllersInstaller>();
      installer.questController = quests.AddComponent<QuestController>();
      installer.questController.pool = pool;
      context.Installers.Add(installer);

      var groups = new GameObject("QuestsGroupController").AddComponent<QuestsGroupController>();
      var group = Scenes.Child(groups.transform, "QuestGroupView").AddComponent<QuestGroupView>();
      group.questsContainer = Scenes.Child(group.transform, "Quests").transform;
      group.gameObject.SetActive(false);
      groups.View = group;
      Scenes.Child(ui.transform, "QuestsButton").AddComponent<Button>().onClick.AddListener(() =>
        groups.Show(System.Linq.Enumerable.First(context.Container.Resolve<IWarehouse<QuestGroup>>())));
    }
  }
}
