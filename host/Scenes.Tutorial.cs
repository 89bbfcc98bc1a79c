// The tutorial's part of the main scene: the object of the tutorial's FSM, with the injector of its
// actions and the TutorialController they read. The FSM asset is not written: whoever sets up a
// tutorial step adds its states, then activates the object, and the FSM runs from its first state.
using UnityEngine;
using Zaltanix.Zombies.Controllers.Tutorial;
using Zaltanix.Zombies.Utils.Injection;

namespace Zaltanix.Host
{
  public static class TutorialScenes
  {
    public const string Tutorial = "Tutorial";

    public static void AddToMain()
    {
      var go = new GameObject(Tutorial);
      go.SetActive(false);
      go.AddComponent<PlayMakerFSM>();
      go.AddComponent<PlayMakerActionInjector>();
      go.AddComponent<TutorialController>();
    }
  }
}
