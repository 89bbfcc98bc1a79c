namespace zaltanix.ranking
{
    /// <summary>
    /// A ranking as the server sends it: the player's position and the listed entries.
    /// </summary>
    public interface IRankingModel
    {
        int position { get; set; }
        int GetRankingCount();
        RankingItemModel GetRankingItem(int index);
    }
}
