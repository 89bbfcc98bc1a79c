/*
 * Checks the quests system. After boot, the quest and quest group warehouses hold the player's
 * quests linked to their catalog templates, and each goal check type reads a value from the
 * player's state. A quest completes only when every goal does, and claiming applies rewards
 * locally before the server's answer arrives. Local goals subtract the amount recorded at their
 * start. The last test drives the same flow through the quests screen's buttons.
 */
using System;
using System.Linq;
using UnityEngine;
using Zaltanix.Core.Game.Base.Systems;
using Zaltanix.Host;
using TMPro;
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
    public void AfterLoginThePlayersQuestsAreInTheWarehousesTheirGroupListsThemAndProgressesAndStatisticsReadThePlayersState()
    {
      Game.Boot();
      var catalog = Container.Resolve<IGameStaticModel>();
      var player = Container.ResolveId<IGameDynamicModel>("localplayer");
      var quests = Container.Resolve<IWarehouse<Quest>>();
      var groups = Container.Resolve<IWarehouse<QuestGroup>>();

      // The main scene's quests system filled the warehouses after the calls of the boot.
      var quest = quests.Find("q1");
      var group = groups.Find("g1");
      // A quest joins its catalog template with the player's data, and the group likewise wraps
      // the player's group record.
      Assert.Same(catalog.GetQuest("quest_supplies"), quest.Template);
      Assert.Same(player.GetQuestGroup("g1"), group.Data);
      // Group g1 lists exactly one quest, the same object the warehouse returns.
      Assert.Same(quest, Assert.Single(group.Quests).Value);
      // Goal 0 of q1 needs 1000 supplies and rewards gems.
      Assert.Equal("CHECK_RESOURCE_AMOUNT", quest.GetCheckType(0));
      Assert.Equal("supplies", quest.GetParameter(0));
      Assert.Equal(1000, quest.GetTargetValue(0));
      Assert.Equal("gems", quest.GetResourceRewardId(0));
      Assert.False(Game.Logged("UNRESOLVED"));

      var statistics = Container.Resolve<Zaltanix.Frameworks.Statistics.StatisticsSystem>();
      // Statistics and progress come from the player's state: 3 battles won, no zombies killed,
      // tutorial at level 0.
      Assert.Equal(3, statistics.GetProgressValue("battles_won"));
      Assert.Equal(0, statistics.GetProgressValue("zombies_killed"));
      var progress = Container.Resolve<IWarehouse<Zaltanix.Core.Game.Base.Model.Progress.Progress>>().Find("TUTORIAL");
      Assert.Equal(0, progress.Level);
      Assert.Same(player.GetProgressByTemplateId("TUTORIAL"), progress.Data);
    }
      [Fact]
    public void AfterACallTheMainScenesQuestsSystemFillsTheWarehousesAndAClaimGivesTheRewardsSendsTheCallAndDropsTheQuest()
    {
      Game.Boot();
      var system = UI.Container.Resolve<QuestsSystem>();
      var quests = Container.Resolve<IWarehouse<Quest>>();
      var groups = Container.Resolve<IWarehouse<QuestGroup>>();
      bool refreshed = false;
      // The callback runs after the server answers QuestService/Refresh, and the warehouses then
      // hold q1 inside g1.
      system.Refresh(call => refreshed = true, null);
      Assert.True(Engine.StepUntil(() => refreshed, 200));
      Assert.Equal("QuestService/Refresh", Server.Instance.Received.Last().Key);
      var quest = quests.Find("q1");
      var group = groups.Find("g1");
      Assert.Same(quest, group.Quests["q1"]);
      Assert.True(system.IsGroupAvailable(group) && system.IsQuestAvailable(group, quest));

      var user = Container.Resolve<zaltanix.corebase.user.UserController>();
      // Supplies start at 500 against the goal of 1000. Adding 500 reaches it exactly, and the
      // check then passes.
      Assert.False(system.CheckQuestCompletion(quest));
      Assert.False(system.CheckQuestsCompletion());
      user.AddResourceAmount("supplies", 500);
      Assert.True(system.CheckQuestCompletion(quest));

      bool claimed = false;
      // Claim applies at once, before its call returns: gems go from 50 to 55, and q1 leaves both
      // the warehouse and its group.
      system.Claim(group, quest, call => claimed = true, null);
      Assert.Equal(55, user.GetResourceAmount("gems"));
      Assert.Null(quests.Find("q1"));
      Assert.Empty(group.Quests);
      Assert.True(Engine.StepUntil(() => claimed, 200));
      // The claim call names both the quest and its group.
      Assert.Equal("q1", Server.Instance.Received.Last().Value["QuestId"]);
      Assert.Equal("g1", Server.Instance.Received.Last().Value["QuestGroup"]);
    }

    [Fact]
    public void EachGoalCheckTypeReadsItsValueFromThePlayersStateAndLocalGoalsCountFromTheirStart()
    {
      Game.Boot();
      var system = UI.Container.Resolve<QuestsSystem>();
      // Reads a goal's current value with no context and a start amount of 0.
      Func<string, string, int> progress = (check, parameter) => system.GetCurrentProgress(check, Quest.EContext.NONE, parameter, 0);
      Assert.Equal(2, progress("CHECK_BUILDING_LEVEL", "headquarters"));
      Assert.Equal(0, progress("CHECK_BUILDING_LEVEL", "nothing"));
      Assert.Equal(2, progress("CHECK_CHARACTER_LEVEL", "soldier"));
      Assert.Equal(1, progress("CHECK_ITEM_QUANTITY", "knife"));
      Assert.Equal(0, progress("CHECK_PROGRESS_AMOUNT", "TUTORIAL"));
      Assert.Equal(3, progress("CHECK_STATISTIC", "battles_won"));
      Assert.Equal(0, progress("CHECK_QUEST_COMPLETED", "q1"));
      Assert.Equal(500, progress("CHECK_RESOURCE_AMOUNT", "supplies"));
      Assert.Throws<NullReferenceException>(() => progress("CHECK_RESOURCE_COLLECTION_AMOUNT", "supplies"));
      // The arena level follows the player's elo: 0 at boot, 1 once elo is 100.
      Assert.Equal(0, progress("CHECK_ARENA_LEVEL", ""));
      Container.ResolveId<zaltanix.corebase.user.UserModel>("localplayer").elo.Value = 100;
      Assert.Equal(1, progress("CHECK_ARENA_LEVEL", ""));
      // With the LOCAL context the start amount is subtracted: 500 supplies minus 300 gives 200.
      Assert.Equal(200, system.GetCurrentProgress("CHECK_RESOURCE_AMOUNT", Quest.EContext.LOCAL, "supplies", 300));
    }

    [Fact]
    public void AQuestOfEveryGoalPassesOnlyWhenAllDoAndAGroupOutsideItsDatesIsNotAvailable()
    {
      Game.Boot();
      var system = UI.Container.Resolve<QuestsSystem>();
      var template = new QuestStaticModel {
        id = "all", goal_check = new[] { "CHECK_BUILDING_LEVEL", "CHECK_STATISTIC", "CHECK_ARENA_LEVEL", "CHECK_QUEST_COMPLETED" },
        goal_context = new[] { "NONE", "LOCAL", "NONE", "NONE" }, goal_parameter = new[] { "headquarters", "battles_won", "", "done" },
        goal_value = new[] { 2, 2, 0, 0 }, reward_resource = new string[0], reward_amount = new int[0] };
      // Start amounts matter only for the LOCAL goal. battles_won is 3, so a start of 1 counts 2,
      // exactly its target.
      var data = new QuestDynamicModel { id = "all", template_id = "all", goal_start_amount = new[] { 0, 1, 0, 0 } };
      var quest = Container.Resolve<Quest.Factory>().Create(template, data);
      // The fourth goal waits for quest done, registered here as completed.
      var done = Container.Resolve<Quest.Factory>().Create(template, new QuestDynamicModel { id = "done", template_id = "all", is_completed = true });
      Container.Resolve<IWarehouse<Quest>>().Register("done", done);
      // All four goals pass: headquarters level 2, two battles since the start, arena level 0
      // against a target of 0, and done completed.
      Assert.True(system.CheckQuestCompletion(quest));
      // The local goal counts the battles won since its start: one more is short of its two.
      data.goal_start_amount[1] = 2;
      Assert.False(system.CheckQuestCompletion(quest));
      data.goal_start_amount[1] = 1;
      done.IsCompleted = false;
      // A registered but uncompleted done makes the whole quest fail, even though the other goals
      // still pass.
      Assert.False(system.CheckQuestCompletion(quest));
      // Claimed, the quest it waits for is no longer registered: it counts as completed.
      Container.Resolve<IWarehouse<Quest>>().Unregister("done");
      Assert.True(system.CheckQuestCompletion(quest));

      // This group's dates run from 0 to 1000, which puts it outside its window, so neither it nor
      // a quest in it is available.
      var groupTemplate = new QuestGroupStaticModel { id = "old", start_date = 0, end_date = 1000 };
      var group = Container.Resolve<QuestGroup.Factory>().Create(groupTemplate, new QuestGroupDynamicModel { id = "old", template_id = "old", quests = new string[0] });
      Assert.False(system.IsGroupAvailable(group));
      Assert.False(system.IsQuestAvailable(group, done));
    }
    [Fact]
    public void TheQuestsButtonShowsTheQuestsWithTheirProgressAndTheClaimButtonOfAMetQuestClaimsIt()
    {
      Game.Boot();
      Assert.Null(GameObject.Find("QuestGroupView"));
      // Clicking QuestsButton creates QuestGroupView, which the boot did not, and its first row
      // shows q1.
      Program.Run("click QuestsButton");
      var row = GameObject.Find("QuestGroupView/Quests").transform.GetChild(0);
      Assert.Equal("Have 1000 supplies", row.Find("Description").GetComponent<TextMeshProUGUI>().text);
      Assert.Equal("500/1000", row.Find("Progress").GetComponent<TextMeshProUGUI>().text);
      // Claiming an unmet quest leaves its row shown.
      Program.Run("click ClaimButton");
      Assert.True(row.gameObject.activeSelf);

      Container.Resolve<zaltanix.corebase.user.UserController>().AddResourceAmount("supplies", 500);
      // Reopening the screen refreshes the progress text to 1000/1000. Claiming then hides the
      // row, empties g1 and gives the 5 gems, and QuestService/Claim is sent afterwards.
      Program.Run("click QuestsButton");
      Assert.Equal("1000/1000", row.Find("Progress").GetComponent<TextMeshProUGUI>().text);
      Program.Run("click ClaimButton");
      Assert.False(row.gameObject.activeSelf);
      Assert.Empty(Container.Resolve<IWarehouse<QuestGroup>>().Find("g1").Quests);
      Assert.Equal(55, Container.Resolve<zaltanix.corebase.user.UserController>().GetResourceAmount("gems"));
      Assert.True(Engine.StepUntil(() => Server.Instance.Received.Last().Key == "QuestService/Claim", 200));
    }
  }
}
