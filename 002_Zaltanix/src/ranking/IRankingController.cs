namespace zaltanix.ranking
{
    /// <summary>
    /// The rankings cache, whatever ranking model the game uses.
    /// </summary>
    public interface IRankingController
    {
        IRankingModel GetRanking(string rankingId);
        bool IsRankingExpired(string rankingId);
        void RefreshRanking(string rankingId, OnRefreshRanking successCallback, OnRefreshRanking errorCallback);
    }
}
