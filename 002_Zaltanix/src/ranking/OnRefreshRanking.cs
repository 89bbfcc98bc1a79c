namespace zaltanix.ranking
{
    /// <summary>
    /// Called when a ranking refresh ends, with no data: the controller's cache holds the answer.
    /// </summary>
    public delegate void OnRefreshRanking();
}
