// The quests part of the ProjectContext (the quest warehouses and factories), and the push token
// service that lives beside it for the whole run.
using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Core.Game.Base.Installers;
using zaltanix.game.remotepush;
using zaltanix.kernel;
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
  }
}
