/*
 * Checks the ranking cache and screen. Controller builds a scene with DIRankingInstaller and
 * creates a RankingController<RankingModel> from its container. RefreshRanking sends
 * UserService/RefreshRanking, stores the answer under that ranking id and keeps it fresh for 1800
 * seconds. A refused call leaves the cache empty, and the ranking button fills one row per player.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Zaltanix.Host;
using Zenject;
using zaltanix.ranking;
using TMPro;
using UnityEngine.UI;
using Zaltanix.Zombies.Views.Ranking;

namespace ZaltanixTests
{
  public class RankingTests
  {
    /// <summary>A scene with the core ranking installer (its settings asset set as in the inspector),
    /// and the rankings cache for the core ranking model made in it.</summary>
    static RankingController<RankingModel> Controller()
    {
      Game.Boot();
      var scene = new GameObject("SceneContext");
      // The object stays inactive while the context and installer are configured, so the installer
      // list and its settings asset are in place when activation wakes the SceneContext.
      scene.SetActive(false);
      var context = scene.AddComponent<SceneContext>();
      var installer = scene.AddComponent<DIRankingInstaller>();
      installer.rankingSettings = ScriptableObject.CreateInstance<RankingSettings>();
      context.Installers = new List<MonoInstaller> { installer };
      scene.SetActive(true);
      // Created from the scene container rather than with new, so its dependencies are injected.
      return context.Container.Instantiate<RankingController<RankingModel>>();
    }

    [Fact]
    public void RefreshSendsTheCallAndTheAnswerFillsTheCacheThenExpiresAfterHalfAnHour()
    {
      var controller = Controller();
      IRankingController cache = controller;
      // An id never refreshed has no ranking and counts as expired.
      Assert.Null(cache.GetRanking("global"));
      Assert.True(cache.IsRankingExpired("global"));

      string result = null;
      cache.RefreshRanking("global", () => result = "ok", () => result = "error");
      Assert.True(Engine.StepUntil(() => result != null, 10));

      Assert.Equal("ok", result);
      Assert.Equal("UserService/RefreshRanking", Server.Instance.Received.Last().Key);
      var ranking = cache.GetRanking("global");
      // The answer holds three players. The local player1 is item 1, with position 2.
      Assert.Equal(2, ranking.position);
      Assert.Equal(3, ranking.GetRankingCount());
      Assert.Equal("Survivor#0001", ranking.GetRankingItem(1).nick);
      Assert.Equal("player1", ranking.GetRankingItem(1).Id);
      Assert.False(cache.IsRankingExpired("global"));
      // Only the refreshed id is cached, so weekly stays empty.
      Assert.Null(cache.GetRanking("weekly"));

      // Expiry falls at exactly 1800 seconds: 1799 is still fresh, and one more second expires it.
      Time.Skip(1799f);
      Assert.False(cache.IsRankingExpired("global"));
      Time.Skip(1f);
      Assert.True(cache.IsRankingExpired("global"));
    }

    [Fact]
    public void ARefusedRefreshCallsTheErrorCallbackAndLeavesTheCache()
    {
      ServerHelpers.WithData(() =>
      {
        var cache = Controller();
        string result = null;
        cache.RefreshRanking("global", () => result = "ok", () => result = "error");
        Assert.True(Engine.StepUntil(() => result != null, 10));
        // An errorCode answer calls only the error callback and stores nothing.
        Assert.Equal("error", result);
        Assert.Null(cache.GetRanking("global"));
        Assert.True(cache.IsRankingExpired("global"));
      }, "UserService/RefreshRanking", "{ \"errorCode\": 2 }");
    }
    [Fact]
    public void TheRankingButtonShowsTheRefreshedRankingsPlayersWithTheirPositionLevelAndArenaIcon()
    {
      Game.Boot();
      var rows = GameObject.Find("RankingViewController/PlayerRows").transform;
      Assert.Equal(0, rows.childCount);
      Program.Run("click RankingButton");
      Assert.True(Engine.StepUntil(() => rows.childCount == 3, 10));
      Assert.Equal("UserService/RefreshRanking", Server.Instance.Received.Last().Key);
      System.Func<int, string, string> text = (row, label) => rows.GetChild(row).Find(label).GetComponent<TextMeshProUGUI>().text;
      // Name labels show the nick without its #0001 suffix, and levels appear in parentheses.
      Assert.Equal("Survivor", text(1, "playerNameLabel"));
      Assert.Equal("(5)", text(1, "playerLevelLabel"));
      Assert.Equal("2", text(1, "positionLabel"));
      Assert.Equal("pin_arena_1", rows.GetChild(1).Find("ArenaIcon").GetComponent<Image>().sprite.name);
      Assert.Equal("guest", text(2, "playerNameLabel"));
      Assert.Equal("(1)", text(2, "playerLevelLabel"));
      // A score above every arena's range shows no arena.
      Assert.Null(rows.GetChild(0).Find("ArenaIcon").GetComponent<Image>().sprite);
      // The first position's frame is white, and setting position 12 changes its color.
      Assert.Equal(Color.white, rows.GetChild(0).Find("PositionFrame").GetComponent<Image>().color);
      rows.GetChild(2).GetComponent<PlayerRankingView>().SetRankingPosition(12);
      Assert.NotEqual(Color.white, rows.GetChild(2).Find("PositionFrame").GetComponent<Image>().color);
    }
  }
}
