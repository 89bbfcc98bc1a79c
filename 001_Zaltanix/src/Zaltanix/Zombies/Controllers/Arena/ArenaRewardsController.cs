using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Arena;
using Zaltanix.Zombies.Views.Arenas;

namespace Zaltanix.Zombies.Controllers.Arena
{
    /// <summary>
    /// Pools the reward views of the arena cards, one view per reward.
    /// </summary>
    public class ArenaRewardsController : PooledController<ArenaReward, ArenaRewardView> {}
}
