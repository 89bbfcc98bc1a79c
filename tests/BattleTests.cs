using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using zaltanix.taskmanager;
using Zaltanix.Zombies.Tasks;
using System.Linq;
using Zenject;
using zaltanix.kernel;
using Zaltanix.Game;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Views.Rooms.Improvements;

namespace ZaltanixTests
{
  public class BattleTests
  {
    /// <summary>The arenas menu's first card (the tutorial arena) fights its tutorial level.</summary>
    internal static void FightTutorial()
    {
      Game.Boot();
      Zaltanix.Host.Program.Run("click ArenaButton");
      Assert.True(Engine.StepUntil(() => GameObject.Find("BattleButton") != null, 100));
      Zaltanix.Host.Program.Run("click BattleButton");
      Assert.True(Engine.StepUntil(() => SceneManager.GetActiveScene().name == Zaltanix.Host.Scenes.Battle, 600));
      Assert.True(Engine.StepUntil(() => Object.FindObjectOfType<SceneController>().enterTasks.bootCompleted, 300));
    }

    /// <summary>The tutorial arena's fight loads its level's camp as the rival, with its warehouses to plunder,
    /// and the battle scene's tasks tell it is the tutorial arena.</summary>
    [Fact]
    public void TheTutorialArenasFightLoadsItsLevelAndTheBattleSceneKnowsItIsTheTutorial()
    {
      FightTutorial();
      var battle = ProjectContext.Instance.Container.Resolve<Battle>();
      Assert.True(battle.isTutorial);
      Assert.Equal("arena_0", battle.opponentId);
      Assert.Equal(new[] { "hq-lvl0", "warehouse-lvl0" }, battle.opponent.Rooms.OrderBy(r => r).ToArray());
      Assert.Equal(50, battle.plunderables["warehouse-lvl0"]);
      Assert.Same(battle.opponent, ProjectContext.Instance.Container.ResolveId<GameDynamicModel>("rival"));
      Assert.True(Object.FindObjectOfType<BattleController>().IsTutorialArena);
    }

    static void Tap(float x, float y)
    {
      Zaltanix.Host.Program.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "touch {0} {1}", x, y));
      Zaltanix.Host.Program.Run("frames 3");
    }

    static T Scene<T>() { return Object.FindObjectOfType<SceneContext>().Container.Resolve<T>(); }

    /// <summary>Entering the battle, the deploy areas lie at both sides of the rival's camp, the camera pans
    /// from one to the other and the HUD shows; a tap near the right area deploys the squad there, on the player's side, and
    /// the battle starts: the squad counts in the HUD, combat music plays, the game runs.</summary>
    [Fact]
    public void TheSquadDeploysAtATappedAreaAndTheBattleStarts()
    {
      FightTutorial();
      var camp = Scene<BaseCampController>();
      Assert.Equal("Deploy", camp.View.statesController.CurrentStateId);
      // Half a cell outside the free cells beside the rooms' corners on the ground row (cells 4 by 3), nearer the camera.
      var rooms = camp.View.Model.ToList();
      Assert.Equal(new Vector3((rooms.Min(r => r.X) - 1) * 4 - 2, 9, 2), camp.View.leftDeployArea.position);
      Assert.Equal(new Vector3(rooms.Max(r => r.X + r.Width) * 4 + 2, 9, 2), camp.View.rightDeployArea.position);
      var camera = Scene<Zenject.DiContainer>().ResolveId<CameraBoxedZoom>("mainCamera");
      Engine.Steps(100);
      Assert.Equal(13, camera.transform.position.y, 1);
      var menu = UI.Provider.GetMenuNow<GameplayMenu>(Zaltanix.Host.BattleScenes.Gameplay);
      Assert.True(menu.IsVisible);
      Assert.True(Scene<BattleController>().IsBattlePaused());
      // No skill button before the squad is deployed (this squad has no skill).
      Assert.Null(GameObject.Find("Skill0"));

      Tap(camp.View.rightDeployArea.position.x, -1);
      Assert.True(Engine.StepUntil(() => camp.View.statesController.CurrentStateId == "Battle", 100));
      var unit = GameObject.Find("char1").GetComponent<Zaltanix.Zombies.Views.Characters.CharacterView>();
      Assert.Same(Scene<Zenject.DiContainer>().ResolveId<Zaltanix.Zombies.Model.Combat.Faction>("player"), unit.Model.Faction);
      Assert.True(unit.transform.position.x > camp.View.leftDeployArea.position.x + 5);
      Assert.False(Scene<BattleController>().IsBattlePaused());
      Assert.Equal("1/1", menu.charactersLabel.text);
      var music = Scene<Zaltanix.Core.Game.Audio.AudioSystem>().GetComponent<AudioSource>();
      Assert.True(music.isPlaying);
      Assert.Equal("zombies_music_combat", music.clip.name);
    }

    static string Text(Component menu, string child) { return menu.transform.Find(child).GetComponent<TMPro.TextMeshProUGUI>().text; }

    /// <summary>Deploys the squad and taps the tutorial's warehouse; gives the warehouse's view.</summary>
    internal static Zaltanix.Zombies.Views.Rooms.RoomView DeployAndTapTheWarehouse()
    {
      Tap(10, -1);
      Assert.True(Engine.StepUntil(() => Scene<BaseCampController>().View.statesController.CurrentStateId == "Battle", 100));
      var warehouse = Scene<BaseCampController>().GetRoomInBaseById("warehouse-lvl0");
      Tap(warehouse.transform.position.x + 1, warehouse.transform.position.y + 1);
      return warehouse;
    }

    /// <summary>The unit's attack animation fires a shot each few frames (its event, as the player sends it) until the condition holds.</summary>
    internal static bool Shoot(string unit, System.Func<bool> until)
    {
      for (int i = 0; i < 200 && !until(); i++)
      {
        Zaltanix.Host.Program.Run("send " + unit + "/Model AttackStartAction");
        Zaltanix.Host.Program.Run("frames 10");
      }
      return until();
    }

    /// <summary>The tutorial battle played to its end: a tap on the warehouse sends the squad there; it breaks the door
    /// on its way, which lets it into the rooms on both sides (their fog lifts), and breaks the warehouse's crate, whose
    /// materials fly to the HUD's counter (counted against the player's capacity); every warehouse plundered, it is won.</summary>
    [Fact]
    public void TheTutorialBattlePlayedToItsEndBreaksTheDoorAndTheCrateAndIsWon()
    {
      FightTutorial();
      var warehouse = DeployAndTapTheWarehouse();
      Assert.True(warehouse.IsSelected);
      Assert.True(Game.Logged("Gameplay:Movement:TAP_MOVEMENT"));
      var battle = Scene<BattleController>();
      var door = Object.FindObjectsOfType<Zaltanix.Zombies.Views.Obstacles.Static.DoorObstacleView>().First(d => d.NeighborRooms.Count == 2);
      Assert.True(Engine.StepUntil(() => GameObject.Find("char1").GetComponent<Zaltanix.Zombies.Views.Characters.CharacterView>().AiController.TargeteableEntity.Value == door.AiController, 300));
      Assert.True(warehouse.IsFogOfWarEnabled);

      Assert.True(Shoot("char1", () => !door.gameObject.activeSelf));
      Assert.True(battle.HasEnteredRoom("hq-lvl0") && battle.HasEnteredRoom("warehouse-lvl0"));
      Assert.False(warehouse.IsFogOfWarEnabled);
      var crate = Object.FindObjectOfType<MaterialCrateImprovementView>();
      Assert.True(Shoot("char1", () => crate.CrateRubbishObj.activeSelf));
      Assert.True(warehouse.Model.hasBeenPlundered);
      var flying = Object.FindObjectOfType<Zaltanix.Zombies.Utils.Behaviours.Particles.TravelParticle>();
      Assert.NotNull(flying);

      Engine.Steps(90);
      var menu = UI.Provider.GetMenuNow<GameplayMenu>(Zaltanix.Host.BattleScenes.Gameplay);
      Assert.Equal(flying.targetPoint, flying.transform.position);
      Assert.Equal("0", Text(menu.plunderMenu, "Available"));
      Assert.Equal("350", Text(menu.plunderMenu, "Plundered"));
      Assert.Equal(50, battle.PlunderedResources);
      Assert.True(battle.IsFinished && battle.IsVictory && battle.IsBattlePaused());
      Assert.Equal("Victory", menu.resultLabel.text);
    }

    /// <summary>In the tutorial level with no walls in its warehouse (so its doors stand at no health and let the squad by),
    /// deploys the squad, sends it to the warehouse and runs the test with its unit's plunder logic and the room.</summary>
    static void SendSquadToWarehouse(System.Action<PlunderActionLogic, Zaltanix.Zombies.Model.Rooms.RoomModel> test)
    {
      ServerHelpers.WithData(() =>
      {
        FightTutorial();
        var room = DeployAndTapTheWarehouse().Model;
        test(GameObject.Find("char1").GetComponent<PlunderActionLogic>(), room);
      }, "login", ServerHelpers.Shipped("login").Replace("\"walls-lvl0\": {\"id\": \"walls-lvl0\", \"templateId\": \"walls\", \"level\": 0, \"roomId\": \"warehouse-lvl0\", \"index\": 0}, ", ""));
    }

    /// <summary>The squad's unit stopping in a warehouse plunders it: the bar over the room fills over the
    /// plunder time, then the room is plundered, the materials fly to the HUD's counter and the battle
    /// result counts them (the last warehouse wins).</summary>
    [Fact]
    public void AUnitStoppingInAWarehousePlundersItOverThePlunderTime()
    {
      SendSquadToWarehouse((plunder, room) =>
      {
        Assert.True(Engine.StepUntil(() => plunder.IsPlundering, 300));
        Assert.Same(room, plunder.RoomToPlunder);
        Assert.True(room.isBeingPlundered);
        var bar = Object.FindObjectOfType<Zaltanix.Zombies.UI.Widgets.PlunderWidget>();
        Engine.Steps(75);
        Assert.Equal(0.5, bar.progressImage.fillAmount, 1);
        Assert.False(room.hasBeenPlundered);

        Assert.True(Engine.StepUntil(() => room.hasBeenPlundered, 80));
        Assert.False(plunder.IsPlundering || room.isBeingPlundered);
        Assert.NotNull(Object.FindObjectOfType<Zaltanix.Zombies.Utils.Behaviours.Particles.TravelParticle>());
        var battle = Scene<BattleController>();
        Assert.Equal(50, battle.PlunderedResources);
        Assert.True(battle.IsFinished && battle.IsVictory);
      });
    }

    /// <summary>Moving away stops a plunder without reward and frees the room; back in the room the plunder
    /// starts again, and a crate broken meanwhile ends it, so the room is plundered once.</summary>
    [Fact]
    public void MovingStopsAPlunderAndABrokenCrateEndsIt()
    {
      SendSquadToWarehouse((plunder, room) =>
      {
        Assert.True(Engine.StepUntil(() => plunder.IsPlundering, 300));
        Engine.Steps(60);
        var hq = Scene<Zaltanix.Zombies.Controllers.Rooms.RoomController>().FindView(Scene<Zaltanix.Core.Game.Base.Warehouses.IWarehouse<Zaltanix.Zombies.Model.Rooms.RoomModel>>().Find("hq-lvl0")).transform.position;
        Tap(hq.x + 1, hq.y + 1);
        Assert.False(plunder.IsPlundering || room.isBeingPlundered);
        Assert.Null(Object.FindObjectOfType<Zaltanix.Zombies.UI.Widgets.PlunderWidget>());
        Engine.Steps(200);
        Assert.False(room.hasBeenPlundered || plunder.IsPlundering);

        var cell = Scene<Zaltanix.Zombies.Controllers.Rooms.RoomController>().FindView(room).transform.position;
        Tap(cell.x + 1, cell.y + 1);
        Assert.True(Engine.StepUntil(() => plunder.IsPlundering, 300));
        var crate = Object.FindObjectOfType<MaterialCrateImprovementView>();
        crate.Health.ReceiveDamage(crate.Health.MaxLife, true, null);
        Engine.Steps(1);
        Assert.False(plunder.IsPlundering || room.isBeingPlundered);
        Assert.Equal(50, Scene<BattleController>().PlunderedResources);
      });
    }

    /// <summary>A crate broken while the battle is paused (before the deploy) is not plundered; the battle is
    /// lost once the whole squad is dead (shot by the rival's soldier once the door fell), and a finished battle stays paused.</summary>
    [Fact]
    public void APausedCrateIsNotPlunderedAndTheDeadSquadLosesTheBattle()
    {
      FightTutorial();
      var crate = Object.FindObjectOfType<MaterialCrateImprovementView>();
      crate.Health.ReceiveDamage(crate.Health.MaxLife, true, null);
      Assert.True(crate.CrateRubbishObj.activeSelf);
      Assert.False(Scene<Zaltanix.Core.Game.Base.Warehouses.IWarehouse<Zaltanix.Zombies.Model.Rooms.RoomModel>>().Find("warehouse-lvl0").hasBeenPlundered);

      DeployAndTapTheWarehouse();
      var door = Object.FindObjectsOfType<Zaltanix.Zombies.Views.Obstacles.Static.DoorObstacleView>().First(d => d.NeighborRooms.Count == 2);
      Assert.True(Shoot("char1", () => !door.gameObject.activeSelf));
      var battle = Scene<BattleController>();
      Assert.True(Shoot("zombie-lvl0", () => battle.IsFinished));
      Assert.True(battle.HasCharacterDied("char1"));
      Assert.False(battle.IsVictory);
      var menu = UI.Provider.GetMenuNow<GameplayMenu>(Zaltanix.Host.BattleScenes.Gameplay);
      Assert.Equal("0/1", menu.charactersLabel.text);
      Assert.Equal("Defeat", menu.resultLabel.text);
      battle.UnpauseGame();
      Assert.True(battle.IsBattlePaused());
    }

    /// <summary>The behaviour-manager task keeps the named manager through scene loads, and completes
    /// its list when there is none.</summary>
    [Fact]
    public void TheBehaviourManagerTaskKeepsTheManagerAcrossScenes()
    {
      Game.Boot();
      var manager = new GameObject("Behavior Manager");
      var tasks = new GameObject("Tasks").AddComponent<TaskManager>();
      Zaltanix.Host.Scenes.Child(tasks.transform, "Keep").AddComponent<TaskGetBehaviorManager>().BehaviorManagerName = "Behavior Manager";
      Zaltanix.Host.Scenes.Child(tasks.transform, "Absent").AddComponent<TaskGetBehaviorManager>().BehaviorManagerName = "No Manager";
      tasks.StartTasks();
      Assert.True(Engine.StepUntil(() => tasks.bootCompleted));

      SceneManager.LoadScene(Zaltanix.Host.Scenes.Main);
      Engine.Steps(5);
      Assert.True(manager != null);
      Assert.Same(manager, GameObject.Find("Behavior Manager"));
      Assert.True(tasks == null);
    }
  }
}
