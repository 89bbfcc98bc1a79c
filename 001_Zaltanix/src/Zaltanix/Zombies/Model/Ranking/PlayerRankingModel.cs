/*
 * Player ranking served through IRankingModel: player entries are returned by index as base
 * ranking items.
 */
using zaltanix.ranking;
using System.Collections.Generic;

namespace Zaltanix.Zombies.Model.Ranking
{
    public class PlayerRankingModel : IRankingModel
    {
        public int position { get; set; }
        public List<PlayerRankingItemModel> ranking;

        public int GetRankingCount()
        {
            // Throws if ranking was never assigned, because the field has no initializer.
            return ranking.Count;
        }

        public RankingItemModel GetRankingItem(int index)
        {
            return ranking[index];
        }
    }
}
