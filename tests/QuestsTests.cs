using System.Linq;
using Xunit;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix.corebase;
using static ZaltanixTests.ServerHelpers;

namespace ZaltanixTests
{
  public class QuestsTests
  {
    [Fact]
    public void TheQuestsInstallerBuildsThePlayersQuestsAResolvedGroupListsThemAndProgressesAndStatisticsReadThePlayersState()
    {
      Game.Boot();
      var catalog = Container.Resolve<IGameStaticModel>();
      var player = Container.ResolveId<IGameDynamicModel>("localplayer");
      var quests = Container.Resolve<IWarehouse<Quest>>();
      var groups = Container.Resolve<IWarehouse<QuestGroup>>();

      var data = player.GetQuest("q1");
      var quest = Container.Resolve<Quest.Factory>().Create(catalog.GetQuest(data.template_id), data);
      quests.Register(data.id, quest);
      var groupData = player.GetQuestGroup("g1");
      var group = Container.Resolve<QuestGroup.Factory>().Create(catalog.GetQuestGroup(groupData.template_id), groupData);
      groups.Register(groupData.id, group);
      Assert.Empty(group.Quests);

      groups.ResolveAllReferences();
      Assert.Same(quest, Assert.Single(group.Quests).Value);
      Assert.Equal("CHECK_RESOURCE_AMOUNT", quest.GetCheckType(0));
      Assert.Equal("supplies", quest.GetParameter(0));
      Assert.Equal(1000, quest.GetTargetValue(0));
      Assert.Equal("gems", quest.GetResourceRewardId(0));
      Assert.False(Game.Logged("UNRESOLVED"));

      var statistics = Container.Resolve<Zaltanix.Frameworks.Statistics.StatisticsSystem>();
      Assert.Equal(3, statistics.GetProgressValue("battles_won"));
      Assert.Equal(0, statistics.GetProgressValue("zombies_killed"));
      var progress = Container.Resolve<IWarehouse<Zaltanix.Core.Game.Base.Model.Progress.Progress>>().Find("TUTORIAL");
      Assert.Equal(0, progress.Level);
      Assert.Same(player.GetProgressByTemplateId("TUTORIAL"), progress.Data);
    }
  }
}
