/*
 * Tests that boot the game against canned server replies and check the arena catalog, the arenas
 * menu, a battle entered from it and the enemy search. Every test starts from Game.Boot, and
 * several run their body inside ServerHelpers.WithData, which takes the body followed by request
 * keys, each with its reply, so one reply, such as the online check, can differ per test.
 * OpenArenas and Text read the menu's cards. Main, Enemies and Checked give the main scene's
 * container, an initialized enemy provider, and the user ids the online check was asked about.
 * StepUntil advances frames up to its bound, and its result is asserted.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Zaltanix.Host;
using Zaltanix.Zombies.Model.Enemies;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Model.Arena;
using Zaltanix.Zombies.UI.Menus.Arenas;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Views.Arenas;
using static ZaltanixTests.ServerHelpers;

namespace ZaltanixTests
{
  public class ArenasTests
  {
    [Fact]
    public void AfterLoginTheArenaWarehouseHoldsTheCatalogsArenasWithTheirRewardsAndThePlayersProgressForCoreAndGame()
    {
      Game.Boot();
      var arenas = Container.Resolve<IWarehouse<Arena>>();
      // One instance answers for both the game's and the core's Arena warehouse, so arenas found
      // through either type are the same objects.
      Assert.Same(arenas, Container.Resolve<IWarehouse<Zaltanix.Core.Game.Arenas.Arena>>());
      var tutorial = arenas.Find("TUTORIAL");
      Assert.True(tutorial.IsTutorial);
      Assert.Equal(3, tutorial.MaxProgress);
      Assert.Equal("TUTORIAL_REWARD_0", tutorial.Rewards[0].Id);
      Assert.Equal("soldier", tutorial.Rewards[0].RewardId);
      // Assert.Same shows the tutorial holds the very Progress object stored under its id, not a
      // copy.
      Assert.Same(Container.Resolve<IWarehouse<Progress>>().Find("TUTORIAL"), tutorial.Progress);
      var arena = Container.Resolve<IWarehouse<Zaltanix.Core.Game.Arenas.Arena>>().Find("arena_1");
      Assert.Equal(100, arena.MinElo);
      Assert.Equal(1000, arena.MaxElo);
      // arena_1 has no progress entry in the login data, so its Progress stays null.
      Assert.Null(arena.Progress);
    }
      /// <summary>The main menu's arena button opens the arenas menu: one card per arena of the catalog.</summary>
    static Transform[] OpenArenas()
    {
      GameObject.Find("ArenaButton").GetComponent<UnityEngine.UI.Button>().Press();
      // The menu opens over several frames, so the cards are read only once it exists and is
      // visible; 100 bounds the frames stepped.
      Assert.True(Engine.StepUntil(() => UI.Provider.GetMenuNow<ArenasMenu>(UIScenes.Arenas) != null && UI.Provider.GetMenuNow<ArenasMenu>(UIScenes.Arenas).IsVisible, 100));
      // The cards are the children of the scroll view's content, in the order they were added.
      return UI.Provider.GetMenuNow<ArenasMenu>(UIScenes.Arenas).scrollRect.content.Cast<Transform>().ToArray();
    }

    static string Text(Transform card, string child) { return card.Find(child).GetComponent<TMPro.TextMeshProUGUI>().text; }

    [Fact]
    public void TheArenaButtonOpensTheArenasMenuWithEachArenasProgressRewardsAndState()
    {
      Game.Boot();
      var cards = OpenArenas();
      Assert.Equal(new[] { "Training camp", "Scrapyard" }, cards.Select(c => Text(c, "Name")));
      // The tutorial's label shows progress against MaxProgress 3, while the other arena's label
      // shows its MinElo of 100 followed by a plus.
      Assert.Equal(new[] { "0/3", "100+" }, cards.Select(c => Text(c, "RequiredElo")));
      Assert.Equal("Zone 1", Text(cards[1], "Zone"));
      Assert.All(cards, c => Assert.Equal("soldier", c.Find("Rewards").GetChild(0).GetComponent<ArenaRewardView>().Model.RewardId));
      // The tutorial is to be played; the arena beyond stays locked (grey) until it is done.
      Assert.Equal(new[] { true, false }, cards.Select(c => c.Find("BattleButton").gameObject.activeSelf));
      // The lock state is read from the material name: "Normal" for an unlocked card, "Greyscale"
      // for a locked one.
      Assert.Equal(new[] { "Normal", "Greyscale" }, cards.Select(c => c.GetComponent<ArenaUIView>().featuredImage.material.name));
      // While the arenas menu is open, the main scene's camera with id "mainCamera" is disabled.
      Assert.False(Main.ResolveId<CameraBoxedZoom>("mainCamera").Camera.enabled);
    }

    /// <summary>Past the tutorial, with the Elo of the first arena, its fight button searches an opponent and
    /// enters the battle scene against it (not the tutorial arena), which shows the camp the server gave for it,
    /// with its soldier; the battle is played to a victory by plundering its warehouse.</summary>
    [Fact]
    public void AFoundOpponentEntersTheBattleScene()
    {
      // currentLevel 3 equals the tutorial's MaxProgress of 3, so the tutorial counts as done, and
      // an Elo of 150 falls inside arena_1's 100 to 1000 range.
      var login = Shipped("login").Replace("\"currentLevel\": 0", "\"currentLevel\": 3").Replace("\"elo\": 0", "\"elo\": 150");
      // The online check answers false here, so the first enemy checked is taken as the opponent.
      ServerHelpers.WithData(() =>
      {
        Game.Boot();
        var cards = OpenArenas();
        // The tutorial done, its card is only unlocked; the arena of the player's Elo is to be played.
        Assert.False(cards[0].Find("BattleButton").gameObject.activeSelf);
        Assert.Equal("Normal", cards[0].GetComponent<ArenaUIView>().featuredImage.material.name);
        var card = cards[1];
        Assert.True(card.Find("BattleButton").gameObject.activeSelf);
        card.Find("BattleButton").GetComponent<UnityEngine.UI.Button>().Press();
        Assert.True(Engine.StepUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == Scenes.Battle, 600));
        Assert.Equal("player7", Container.Resolve<Zaltanix.Zombies.Model.Combat.Battle>().opponentId);
        // The views are inspected only after the battle scene's SceneController reports that its
        // boot has completed.
        Assert.True(Engine.StepUntil(() => Object.FindObjectOfType<zaltanix.kernel.SceneController>() != null && Object.FindObjectOfType<zaltanix.kernel.SceneController>().enterTasks.bootCompleted, 300));
        Assert.False(Object.FindObjectOfType<Zaltanix.Zombies.Controllers.Battle.BattleController>().IsTutorialArena);
        // Room ids are built from the opponent's id. Sorting makes the check independent of the
        // order FindObjectsOfType returns.
        Assert.Equal(new[] { "hq-player7", "warehouse-player7" }, Object.FindObjectsOfType<Zaltanix.Zombies.Views.Rooms.RoomView>().Select(r => r.Model.Id).OrderBy(id => id));
        Assert.Equal("warehouse-player7", Object.FindObjectOfType<Zaltanix.Zombies.Views.Rooms.Improvements.MaterialCrateImprovementView>().GetComponentInParent<Zaltanix.Zombies.Views.Rooms.RoomView>().Model.Id);
        Assert.NotNull(GameObject.Find("soldier-player7"));

        // Played to its end: deployed, sent to the warehouse, the squad's soldier breaks the door and the crate.
        Zaltanix.Host.Program.Run("touch 10 -1");
        Zaltanix.Host.Program.Run("frames 60");
        Zaltanix.Host.Program.Run("touch 26 10");
        var battle = Object.FindObjectOfType<Zaltanix.Zombies.Controllers.Battle.BattleController>();
        // BattleTests.Shoot drives char1 until the battle reports it is finished.
        Assert.True(BattleTests.Shoot("char1", () => battle.IsFinished));
        Assert.True(battle.HasEnteredRoom("warehouse-player7") && battle.IsVictory);
        Assert.Equal(80, battle.PlunderedResources);
        Assert.Equal("Victory", UI.Provider.GetMenuNow<GameplayMenu>(BattleScenes.Gameplay).resultLabel.text);
      }, "login", login, "ChatService/IsConnected", "{ \"connected\": false }", "EnemyService/Refresh", Shipped("EnemyService/Refresh"));
    }

    /// <summary>A fight without supplies only tells so; with every opponent online the search fails and
    /// says so, and the player stays in the main scene.</summary>
    [Fact]
    public void WithoutSuppliesOrAnOpponentTheFightButtonOnlyNotifies()
    {
      var login = Shipped("login").Replace("\"currentLevel\": 0", "\"currentLevel\": 3").Replace("\"elo\": 0", "\"elo\": 150");
      ServerHelpers.WithData(() =>
      {
        Game.Boot();
        var button = OpenArenas()[1].Find("BattleButton").GetComponent<UnityEngine.UI.Button>();
        var user = Container.Resolve<zaltanix.corebase.user.UserController>();
        // Adding minus the current amount brings the supplies to exactly zero.
        user.AddResourceAmount("supplies", -user.GetResourceAmount("supplies"));
        button.Press();
        Engine.Steps(5);
        Assert.True(Game.Logged("Notification Notification-Zombies (3.5 s): Not enough supplies"));
        // With no supplies the search never starts: no Refresh request reaches the server.
        Assert.DoesNotContain(Server.Instance.Received, r => r.Key == "EnemyService/Refresh");

        user.AddResourceAmount("supplies", 10);
        button.Press();
        // With supplies back, the search runs but every opponent is online, so it ends with "No
        // opponent found".
        Assert.True(Engine.StepUntil(() => Game.Logged("No opponent found"), 600));
        Engine.Steps(30);
        // After the failed search the player is still in the main scene and the loading popup has
        // been hidden again.
        Assert.Equal(Scenes.Main, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.False(UI.Provider.GetMenuNow<LoadingPopup>(StoreScenes.Loading).IsVisible);
      }, "login", login, "ChatService/IsConnected", "{ \"connected\": true }", "EnemyService/Refresh", Shipped("EnemyService/Refresh"));
    }

    /// <summary>
    /// The container of the SceneContext loaded in the main scene; First throws if no such scene is
    /// loaded.
    /// </summary>
    static Zenject.DiContainer Main { get { return Object.FindObjectsOfType<Zenject.SceneContext>().First(c => c.gameObject.scene.name == Scenes.Main).Container; } }

    static IEnemyProvider Enemies()
    {
      Game.Boot();
      var enemies = Main.Resolve<IEnemyProvider>();
      // Initialize is called before any Provide call.
      enemies.Initialize();
      return enemies;
    }

    /// <summary>
    /// The UserId of each online-check request, in the order the server received them.
    /// </summary>
    static string[] Checked() { return Server.Instance.Received.Where(r => r.Key == "ChatService/IsConnected").Select(r => r.Value["UserId"]).ToArray(); }

    [Fact]
    public void TheEnemySearchShowsTheSearchingPopupAsksTheServerForEnemiesAndGivesTheFirstOneNotOnline()
    {
      var enemies = Enemies();
      Enemy found = null;
      // Provide takes a callback for a found enemy and one for failure; reaching the failure
      // callback fails this test.
      enemies.Provide(e => found = e, () => Assert.True(false));
      Engine.Step();
      // One frame after the search starts, the searching popup is already shown.
      Assert.True(UI.Provider.GetMenuNow<LoadingPopup>(StoreScenes.Loading).IsVisible);
      Assert.True(Engine.StepUntil(() => found != null, 300));
      Assert.Equal("player7", found.Id);
      Assert.Contains(Server.Instance.Received, r => r.Key == "EnemyService/Refresh");
      // Both enemies are asked about, yet the one given is player7, the first in the list.
      Assert.Equal(new[] { "player7", "player3" }, Checked());
      Assert.False(UI.Provider.GetMenuNow<LoadingPopup>(StoreScenes.Loading).IsVisible);
      // The enemy given is the same object held by the main scene's Enemy warehouse.
      Assert.Same(found, Main.Resolve<IWarehouse<Enemy>>().Find("player7"));
    }

    [Fact]
    public void InSequenceTheSearchSkipsBattledEnemiesAndWithEveryEnemyOnlineItFails()
    {
      ServerHelpers.WithData(() =>
      {
        var enemies = (EnemySystem)Enemies();
        ((Zaltanix.Zombies.Model.Config.ConfigurationStaticModel)Container.Resolve<Zaltanix.Game.GameStaticModel>().GetConfiguration()).enemy_search_parallel = false;
        bool failed = false;
        enemies.Provide(e => Assert.True(false), () => failed = true);
        Assert.True(Engine.StepUntil(() => failed, 300));
        // Asked once for more enemies, then each checked once, in order.
        Assert.Single(Server.Instance.Received, r => r.Key == "EnemyService/Refresh");
        Assert.Equal(new[] { "player7", "player3" }, Checked());

        // Once a battle with player7 is registered, the next search skips it: only player3 is
        // checked, as the third entry shows.
        enemies.RegisterBattleWith(enemies.FindEnemy("player7"));
        failed = false;
        enemies.Provide(e => Assert.True(false), () => failed = true);
        Assert.True(Engine.StepUntil(() => failed, 300));
        Assert.Equal(new[] { "player7", "player3", "player3" }, Checked().Take(3));
      }, "login", ServerHelpers.Shipped("login"), "ChatService/IsConnected", "{ \"connected\": true }", "EnemyService/Refresh", ServerHelpers.Shipped("EnemyService/Refresh"));
    }
  }
}
