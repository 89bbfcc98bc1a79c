/*
 * Player ranking entry that adds a public level field to the base ranking item.
 */
using zaltanix.ranking;

namespace Zaltanix.Zombies.Model.Ranking
{
    public class PlayerRankingItemModel : RankingItemModel
    {
        public int level;
    }
}
