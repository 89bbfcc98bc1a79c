using Xunit;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Model.Arena;
using static ZaltanixTests.ServerHelpers;

namespace ZaltanixTests
{
  public class ArenasTests
  {
    [Fact]
    public void AfterLoginTheArenaWarehouseHoldsTheCatalogsArenasWithTheirRewardsAndThePlayersProgressForCoreAndGame()
    {
      Game.Boot();
      var arenas = Container.Resolve<IWarehouse<Arena>>();
      Assert.Same(arenas, Container.Resolve<IWarehouse<Zaltanix.Core.Game.Arenas.Arena>>());
      var tutorial = arenas.Find("TUTORIAL");
      Assert.True(tutorial.IsTutorial);
      Assert.Equal(3, tutorial.MaxProgress);
      Assert.Equal("TUTORIAL_REWARD_0", tutorial.Rewards[0].Id);
      Assert.Equal("soldier", tutorial.Rewards[0].RewardId);
      Assert.Same(Container.Resolve<IWarehouse<Progress>>().Find("TUTORIAL"), tutorial.Progress);
      var arena = Container.Resolve<IWarehouse<Zaltanix.Core.Game.Arenas.Arena>>().Find("arena_1");
      Assert.Equal(100, arena.MinElo);
      Assert.Equal(1000, arena.MaxElo);
      Assert.Null(arena.Progress);
    }
  }
}
