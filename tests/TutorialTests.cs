using System.Linq;
using DoozyUI;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;
using Zenject;
using Zaltanix.Host;
using Zaltanix.Zombies.Actions;
using Zaltanix.Zombies.Systems.Tutorial;
using Zaltanix.Zombies.Systems.Tutorial.Actions;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Utils.Injection;

namespace ZaltanixTests
{
  public class TutorialTests
  {
    /// <summary>A tutorial FSM's object in the main scene, injected as the scene injects its objects.</summary>
    static PlayMakerFSM TutorialFsm()
    {
      var go = new GameObject("Tutorial");
      var fsm = go.AddComponent<PlayMakerFSM>();
      var injector = go.AddComponent<PlayMakerActionInjector>();
      Object.FindObjectsOfType<SceneContext>().First(c => c.gameObject.scene.name == Scenes.Main).Container.Inject(injector);
      return fsm;
    }

    [Fact]
    public void AnFsmOfTutorialActionsHidesAnElementWaitsUntilItIsShownAndGoesOn()
    {
      Game.Boot();
      Assert.Contains(UIScenes.MainMenu, UIManager.GetVisibleUIElementElementNames());
      var fsm = TutorialFsm();
      fsm.Fsm.AddState("Hide", new HideElement { elementName = UIScenes.MainMenu });
      fsm.Fsm.AddState("WaitShown", new WaitUntilElementVisible { elementName = UIScenes.MainMenu, shouldBeVisible = true });
      fsm.Fsm.AddState("Show", new ShowElement { elementName = "PopupBackground", instant = true });

      Engine.Steps(5);
      Assert.Equal("WaitShown", fsm.ActiveStateName);
      Assert.DoesNotContain(UIScenes.MainMenu, UIManager.GetVisibleUIElementElementNames());
      Assert.DoesNotContain("PopupBackground", UIManager.GetVisibleUIElementElementNames());

      UIManager.ShowUiElement(UIScenes.MainMenu);
      Engine.Step();
      Assert.True(fsm.Fsm.Finished);
      Assert.Contains("PopupBackground", UIManager.GetVisibleUIElementElementNames());
    }

    class InjectedProbe : InjectedAction
    {
      [Inject] public IconManager icons;
      public IconManager seen;
      public override void OnInjectedEnter() { seen = icons; Finish(); }
    }

    [Fact]
    public void AnInjectedActionGetsItsFieldsFromTheFsmsInjectorBeforeItRuns()
    {
      Game.Boot();
      var fsm = TutorialFsm();
      var probe = new InjectedProbe();
      fsm.Fsm.AddState("Injected", probe);
      Engine.Step();
      Assert.NotNull(probe.seen);
      Assert.Same(InjectionSystem.Zenject.Resolve<IconManager>(), probe.seen);
      Assert.True(fsm.Fsm.Finished);
    }
      [Fact]
    public void AnFsmCompletesATutorialStepAndTheTutorialThroughTheProjectsTutorialSystemWhichSendsTheCall()
    {
      Game.Boot();
      var fsm = TutorialFsm();
      fsm.Fsm.AddState("Step", new CompleteTutorialStepAction { step = new FsmInt { Value = 2 } });
      fsm.Fsm.AddState("Complete", new CompleteTutorialAction());
      Assert.True(Engine.StepUntil(() => fsm.Fsm.Finished, 20));
      Assert.True(Engine.StepUntil(() => Server.Instance.Received.Last().Key == "TutorialService/Complete", 200));
    }

    [Fact]
    public void TheTutorialIsFinishedOnlyWhenTheTutorialArenaIsAtItsMaximumProgressAndTheGuidedPartIsDone()
    {
      Game.Boot();
      var tutorial = InjectionSystem.Zenject.Resolve<TutorialSystem>();
      var user = InjectionSystem.Zenject.ResolveId<Zaltanix.Zombies.Model.User.UserModel>("localplayer");
      var progress = InjectionSystem.Zenject.Resolve<Zaltanix.Core.Game.Base.Warehouses.IWarehouse<Zaltanix.Core.Game.Base.Model.Progress.Progress>>().Find("TUTORIAL");
      Assert.False(tutorial.IsTutorialGuidedFinished);
      user.tutorialFinishTime = 0;
      Assert.True(tutorial.IsTutorialGuidedFinished);
      Assert.False(tutorial.IsTutorialFinished);
      progress.Data.currentLevel = 3;
      Assert.True(tutorial.IsTutorialFinished);
      progress.Data.currentLevel = 2;
      InjectionSystem.Zenject.Resolve<Zaltanix.Core.Game.Base.Warehouses.IWarehouse<Zaltanix.Zombies.Model.Arena.Arena>>().Unregister("TUTORIAL");
      Assert.True(tutorial.IsTutorialFinished);
    }
  }
}
