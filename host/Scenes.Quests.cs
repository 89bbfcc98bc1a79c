// The quests part of the ProjectContext, and the push token service that lives beside it for the
// whole run.
using System.Collections.Generic;
using UnityEngine;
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
      return new MonoInstaller[0];
    }
  }
}
