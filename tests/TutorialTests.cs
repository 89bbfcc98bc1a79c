/*
 * Exercises tutorial actions by adding states to the main scene's tutorial PlayMaker FSM,
 * activating its object and stepping the engine. TutorialFsm finds that FSM among the main scene's
 * root objects, MainContext picks the SceneContext whose scene is the main one, and Main is that
 * context's container. Each test boots first, appends states in the order they should run, then
 * checks the FSM's active state or Finished flag and the objects the actions change.
 */
using System.Linq;
using DoozyUI;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;
using Zenject;
using Zaltanix.Host;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Actions;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Utils.Input.Events;
using Zaltanix.Zombies.Systems.Tutorial;
using Zaltanix.Zombies.Systems.Tutorial.Actions;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Utils.Injection;

namespace ZaltanixTests
{
  public class TutorialTests
  {
    /// <summary>The main scene's tutorial FSM object (inactive until a tutorial step is set up).</summary>
    static PlayMakerFSM TutorialFsm()
    {
      // First throws InvalidOperationException if no root object carries the tutorial's name.
      return MainContext.gameObject.scene.GetRootGameObjects().First(g => g.name == TutorialScenes.Tutorial).GetComponent<PlayMakerFSM>();
    }

    /// <summary>
    /// Several SceneContexts can be live at once, so the main one is chosen by its scene name.
    /// </summary>
    static SceneContext MainContext { get { return Object.FindObjectsOfType<SceneContext>().First(c => c.gameObject.scene.name == Scenes.Main); } }

    static DiContainer Main { get { return MainContext.Container; } }

    [Fact]
    public void TheTutorialFsmHidesAndShowsElementsLocksTheBaseCampUntilAnElementIsShownThenUnlocksItEnablesTheArenaButtonAndCompletesTheTutorial()
    {
      Game.Boot();
      var fsm = TutorialFsm();
      var view = Main.Resolve<BaseCampController>().View;
      var camera = Main.ResolveId<CameraBoxedZoom>("mainCamera");
      var arena = Object.FindObjectOfType<MainMenu>().arenaButton;
      // Made non-interactable first, so the EnableArenaButton action can be seen turning it back
      // on.
      arena.interactable = false;
      // A tap lands on the plane or on the grid, as the camera stands: both are the camp's.
      var taps = ServerHelpers.Record<ClickOnPlaneEvent>();
      // Grid clicks go into the same list, so one tap counts once whichever event carries it.
      ServerHelpers.Container.Resolve<Zaltanix.Kernel.IMessageBusGlobalSubscriber>().SubscribeToGlobalBus<ClickOnGridEvent>(taps.Add);
      // The states run in the order added. Lock hides the main menu and locks navigation,
      // WaitShown waits for the menu to reappear, Unlock shows the backdrop, unlocks and enables
      // the arena button, and Complete finishes step 2 and then the tutorial.
      fsm.Fsm.AddState("Lock", new HideElement { elementName = UIScenes.MainMenu }, new LockBaseCampNavigation());
      fsm.Fsm.AddState("WaitShown", new WaitUntilElementVisible { elementName = UIScenes.MainMenu, shouldBeVisible = true });
      fsm.Fsm.AddState("Unlock", new ShowElement { elementName = "PopupBackground", instant = true }, new UnlockBaseCampNavigation(), new EnableArenaButton());
      fsm.Fsm.AddState("Complete", new CompleteTutorialStepAction { step = 2 }, new CompleteTutorialAction());
      fsm.gameObject.SetActive(true);

      Engine.Steps(5);
      // A touch while locked must not reach the camp: no tap is recorded and camera movement stays
      // off.
      Program.Run("touch");
      Assert.Equal("WaitShown", fsm.ActiveStateName);
      Assert.DoesNotContain(UIScenes.MainMenu, UIManager.GetVisibleUIElementElementNames());
      Assert.True(view.IsNavigationLocked);
      Assert.False(camera.IsMovementEnabled);
      Assert.Empty(taps);
      Assert.False(arena.interactable);

      // Showing the main menu by hand releases WaitShown; the FSM then runs to its end within 20
      // steps.
      UIManager.ShowUiElement(UIScenes.MainMenu);
      Assert.True(Engine.StepUntil(() => fsm.Fsm.Finished, 20));
      Assert.Contains("PopupBackground", UIManager.GetVisibleUIElementElementNames());
      Assert.True(camera.IsMovementEnabled);
      Program.Run("touch");
      Assert.Single(taps);
      Assert.True(arena.interactable);
      // Completion reaches the server as a TutorialService/Complete request.
      Assert.True(Engine.StepUntil(() => Server.Instance.Received.Last().Key == "TutorialService/Complete", 200));
    }

    [Fact]
    public void TheAssignLeaderStepResumesOnlyWhileTheHeadquartersHasNoFighterInItsFirstSlot()
    {
      Game.Boot();
      var fsm = TutorialFsm();
      var step = new AssignLeaderResumeStep();
      fsm.Fsm.AddState("AssignLeader", step);
      fsm.gameObject.SetActive(true);
      // The step finishes as soon as it is entered.
      Engine.Step();
      Assert.True(fsm.Fsm.Finished);
      // The player's headquarters holds char1, the leader.
      Assert.False(step.ShouldResume());

      var rooms = Main.Resolve<IWarehouse<RoomModel>>();
      var leader = InjectionSystem.Zenject.Resolve<IWarehouse<Character>>().Find("char1");
      // Moving the leader into the warehouse leaves the headquarters without him, so the step
      // would resume; moving him back stops that again.
      rooms.Find("warehouse-player1").AssignCharacter(leader);
      Assert.True(step.ShouldResume());
      rooms.Find("headquarters-player1").AssignCharacter(leader);
      Assert.False(step.ShouldResume());
    }

    /// <summary>
    /// Its injected field records what the FSM's injector supplied by the time OnInjectedEnter
    /// runs; it then finishes the state.
    /// </summary>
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
      fsm.gameObject.SetActive(true);
      Engine.Step();
      Assert.NotNull(probe.seen);
      // The injected value is the same IconManager instance the project container resolves.
      Assert.Same(InjectionSystem.Zenject.Resolve<IconManager>(), probe.seen);
      Assert.True(fsm.Fsm.Finished);
    }
    [Fact]
    public void TheTutorialIsFinishedOnlyWhenTheTutorialArenaIsAtItsMaximumProgressAndTheGuidedPartIsDone()
    {
      Game.Boot();
      var tutorial = InjectionSystem.Zenject.Resolve<TutorialSystem>();
      var user = InjectionSystem.Zenject.ResolveId<Zaltanix.Zombies.Model.User.UserModel>("localplayer");
      var progress = InjectionSystem.Zenject.Resolve<Zaltanix.Core.Game.Base.Warehouses.IWarehouse<Zaltanix.Core.Game.Base.Model.Progress.Progress>>().Find("TUTORIAL");
      // Boot leaves the guided part done but the tutorial unfinished until its arena progress
      // reaches level 3. A tutorialFinishTime of -1 then makes the check fail again. Once the
      // TUTORIAL arena is unregistered, the check passes even at level 2 with that finish time.
      Assert.True(tutorial.IsTutorialGuidedFinished);
      Assert.False(tutorial.IsTutorialFinished);
      progress.Data.currentLevel = 3;
      Assert.True(tutorial.IsTutorialFinished);
      user.tutorialFinishTime = -1;
      Assert.False(tutorial.IsTutorialFinished);
      progress.Data.currentLevel = 2;
      InjectionSystem.Zenject.Resolve<Zaltanix.Core.Game.Base.Warehouses.IWarehouse<Zaltanix.Zombies.Model.Arena.Arena>>().Unregister("TUTORIAL");
      Assert.True(tutorial.IsTutorialFinished);
    }

    [Fact]
    public void ResetRangeOfSightGivesEveryShownHeroOfThePlayerItsModelsRangeAgain()
    {
      Game.Boot();
      var hero = InjectionSystem.Zenject.Resolve<IWarehouse<Character>>().Find("char1");
      var view = Main.Resolve<Zaltanix.Zombies.Controllers.Characters.CharactersController>().FindView(hero);
      // Shrinks the view's range to 0.5 so the reset can be seen; the last assertion confirms that
      // the model's range is different.
      view.SightLogic.SetRangeOfSight(0.5f);
      var fsm = TutorialFsm();
      fsm.Fsm.AddState("Sight", new ResetRangeOfSight());
      fsm.gameObject.SetActive(true);
      Engine.Step();
      Assert.True(fsm.Fsm.Finished);
      Assert.Equal(hero.RangeOfSight, view.SightLogic.Range);
      Assert.NotEqual(0.5f, hero.RangeOfSight);
    }
  }
}
