/*
 * Ranking list plus a position value; neither method checks for null or range, so ranking must be
 * set and indices valid.
 */
using System.Collections.Generic;

namespace zaltanix.ranking
{
    public class RankingModel : IRankingModel 
	{
		public List<RankingItemModel> ranking;
		public int position { get; set; }
		
		public int GetRankingCount()
		{
			return this.ranking.Count;
		}
		
		public RankingItemModel GetRankingItem( int index )
		{
			return this.ranking[index];
		}
	}
}
