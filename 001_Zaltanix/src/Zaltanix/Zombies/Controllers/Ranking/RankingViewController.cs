/*
 * Uses PooledByTypeController as it stands, so its views live in pools that FindPool looks up by
 * type.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Ranking;
using Zaltanix.Zombies.Views.Ranking;
using UnityEngine;

namespace Zaltanix.Zombies.Controllers.Ranking
{
    public class RankingViewController : PooledByTypeController { }
}
