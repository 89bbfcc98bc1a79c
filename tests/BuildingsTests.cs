using System;
using System.Collections.Generic;
using System.Linq;
using haxe.root;
using haxe.unit;
using Newtonsoft.Json.Linq;
using UniRx;
using UnityEngine;
using Xunit;
using Zenject;
using zaltanix.buildings;
using zaltanix.buildings.test;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using zaltanix.resources;

namespace ZaltanixTests
{
  public class BuildingsTests
  {
    public static IEnumerable<object[]> HaxeTests()
    {
      return TestRunner.TestNames(new UnitTests()).Select(name => new object[] { name });
    }

    /// <summary>Each test of the Haxe suite, found and run by the Haxe runner (setup reads the suite's
    /// data under zaltanix/ from the working directory).</summary>
    [Theory]
    [MemberData(nameof(HaxeTests))]
    public void HaxeSuite(string test)
    {
      var cwd = Environment.CurrentDirectory;
      Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
      try
      {
        var status = TestRunner.RunTest(new UnitTests(), test);
        Assert.True(status.success, status.ToString());
      }
      finally
      {
        Environment.CurrentDirectory = cwd;
      }
    }

    /// <summary>After boot, login fills the catalog and the player's state and starts the buildings
    /// system: the controller the game injects then answers from them, on the server clock.</summary>
    [Fact]
    public void TheInjectedControllerAnswersFromTheCatalogThePlayerAndTheServerClock()
    {
      var login = JObject.Parse(ServerHelpers.Shipped("login"));
      var catalog = login["staticData"];
      catalog["resources"]["time"]["units_per_premium"] = 10;
      catalog["resources"]["wood"] = JObject.Parse("{ \"id\": \"wood\", \"units_per_premium\": 100 }");
      catalog["buildings"]["WORKSHOP"] = JObject.Parse("{ \"id\": \"WORKSHOP\", \"main_building_level\": [0, 1], \"build_duration\": [60, 600], " +
        "\"build_resource_1\": [\"wood\", \"wood\"], \"build_cost_1\": [100, 250] }");
      login["user"]["resources"]["wood"] = 150;
      // The build ends after the boot's clock (now): one whose time is up finishes on a tick.
      int now = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 100000;
      login["player"]["buildings"]["workshop_1"] = JObject.Parse("{ \"id\": \"workshop_1\", \"templateId\": \"WORKSHOP\", \"level\": 0, " +
        "\"bIsBuilding\": 1, \"targetLevel\": 1, \"buildEndTime\": " + (now + 600) + " }");
      ServerHelpers.WithData(() =>
      {
        Game.Boot();
        var container = ProjectContext.Instance.Container;
        container.Resolve<ServerTimeController>().SetServerTime(now);
        Engine.Step();
        var controller = container.Resolve<BuildingsController>();
        Assert.NotNull(controller.GetTemplate("headquarters"));
        Assert.Equal(1, controller.GetData("headquarters-player1").level);

        Assert.True(controller.CanBeBuiltByLevel("WORKSHOP", 0));
        Assert.True(controller.CanBeBuiltByLevel("WORKSHOP", 1)); // the main building, the headquarters, is at level 1
        Assert.False(controller.CanBeBuiltByLevel("WORKSHOP", 2));
        Assert.True(controller.CanBeBuiltByResources("WORKSHOP", 0));
        container.ResolveId<UserModel>("localplayer").resources["wood"].Value = 50;
        Assert.False(controller.CanBeBuiltByResources("WORKSHOP", 0));
        Assert.Equal(600, controller.CalculateBuildRemainingTime("workshop_1", 1));
        container.Resolve<ServerTimeController>().SetServerTime(now + 100);
        Engine.Step();
        Assert.Equal(500, controller.CalculateBuildRemainingTime("workshop_1", 1));
        Assert.Equal(50, controller.CalculateFinishPremiumCost("workshop_1", 1));
        Assert.Equal(3 + 60, controller.CalculateBuildPremiumCost("workshop_1", 1));
        Assert.Equal(3, container.Resolve<BuildingSystem>().GetPremiumForResource("wood", 250));
      }, "login", login.ToString());
    }
  }
}
