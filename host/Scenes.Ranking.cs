// The ranking's part of the main scene: the game's ranking installer (the rankings cache of the
// player ranking model) and the pooled views of the ranking's rows.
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
    public const string PlayerRow = "player";

    public static void AddToMain(SceneContext context)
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
      var views = new GameObject("RankingViewController").AddComponent<RankingViewController>();
      var pool = Scenes.Child(views.transform, "PlayerRows");
      pool.AddComponent<ObjectPool>().prefab = row;
      views.pools.Add(new PooledByTypeNode { type = PlayerRow, Pool = pool.AddComponent<GenericPooledController>() });
    }
  }
}
