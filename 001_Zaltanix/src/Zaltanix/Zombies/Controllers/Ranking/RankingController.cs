/*
 * Closes the generic ranking controller of the same name over PlayerRankingModel and adds no
 * members.
 */
using zaltanix.ranking;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Ranking;

namespace Zaltanix.Zombies.Controllers.Ranking
{
    public class RankingController : RankingController<PlayerRankingModel> { }
}
