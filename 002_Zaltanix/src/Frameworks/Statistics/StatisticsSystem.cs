using Zenject;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Model.Statistics;

namespace Zaltanix.Frameworks.Statistics
{
    /// <summary>
    /// Reads the player's statistics as the server keeps them; a statistic never counted is 0.
    /// </summary>
    public class StatisticsSystem
    {
        [Inject(Id = "localplayer")]
        private IGameDynamicModel _gameDynamicModel;

        public int GetProgressValue(string statisticId)
        {
            StatisticsDynamicModel statistic = _gameDynamicModel.GetStatistic(statisticId);
            return statistic == null ? 0 : statistic.GetIntValue();
        }
    }
}
