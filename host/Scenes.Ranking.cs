// The ranking's part of the main scene: the game's ranking installer (the rankings cache of the
// player ranking model), the pooled views of the ranking's rows and the button that shows them.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using zaltanix.ranking;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.Ranking;
using Zaltanix.Zombies.Installers;
using Zaltanix.Zombies.Views.Ranking;

namespace Zaltanix.Host
{
  public static class RankingScenes
  {
    /// <summary>The key of the player rows' pool in the ranking views.</summary>
    public const string PlayerRow = "player", Global = "global";

    public static void AddToMain(SceneContext context, GameObject ui)
    {
      var installer = context.gameObject.AddComponent<Zaltanix.Zombies.Installers.DIRankingInstaller>();
      installer.rankingSettings = ScriptableObject.CreateInstance<RankingSettings>();
      context.Installers.Add(installer);

      var row = UnityEngine.Assets.Prefab("PlayerRankingView");
      var view = row.AddComponent<PlayerRankingView>();
      Services.Set(view, "_positionFrame", Scenes.Child(row.transform, "PositionFrame").AddComponent<Image>());
      Services.Set(view, "_arenaIcon", Scenes.Child(row.transform, "ArenaIcon").AddComponent<Image>());
      foreach (var label in new[] { "_positionLabel", "_playerNameLabel", "_playerLevelLabel", "_clanNameLabel", "_fameLabel" })
        Services.Set(view, label, Scenes.Child(row.transform, label.Substring(1)).AddComponent<TextMeshProUGUI>());
      var views = Scenes.Child(ui.transform, "RankingViewController").AddComponent<RankingViewController>();
      var pool = Scenes.Child(views.transform, "PlayerRows");
      var rows = pool.AddComponent<ObjectPool>();
      rows.prefab = row;
      rows.pooledParent = pool.transform;
      views.pools.Add(new PooledByTypeNode { type = PlayerRow, Pool = pool.AddComponent<GenericPooledController>() });
      Scenes.Child(ui.transform, "RankingButton").AddComponent<Button>().onClick.AddListener(() => Show(context.Container.Resolve<IRankingController>(), views));
    }

    /// <summary>Refreshes the global ranking, then shows a row per player at its position.</summary>
    static void Show(IRankingController rankings, RankingViewController views)
    {
      rankings.RefreshRanking(Global, () =>
      {
        views.FreeAll();
        var ranking = rankings.GetRanking(Global);
        for (int i = 0; i < ranking.GetRankingCount(); i++)
          ((PlayerRankingView)views.Show(PlayerRow, ranking.GetRankingItem(i))).SetRankingPosition(i + 1);
      }, null);
    }
  }
}
