using System;
using System.Collections.Generic;
using System.Linq;
using haxe.root;
using haxe.unit;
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
      Game.Boot();
      var container = ProjectContext.Instance.Container;
      var catalog = container.Resolve<Zaltanix.Game.GameStaticModel>();
      catalog.SetResource("gems", new ResourceStaticModel { id = "gems", premium = true });
      catalog.SetResource("time", new ResourceStaticModel { id = "time", units_per_premium = 10 });
      catalog.SetResource("wood", new ResourceStaticModel { id = "wood", units_per_premium = 100 });
      catalog.SetBuilding("WORKSHOP", new BuildingStaticModel
      {
        id = "WORKSHOP", main_building_level = new Array<int>(new[] { 0, 1 }), build_duration = new Array<int>(new[] { 60, 600 }),
        build_resource_1 = new Array<string>(new[] { "wood", "wood" }), build_cost_1 = new Array<int>(new[] { 100, 250 }),
      });
      var player = container.ResolveId<UserModel>("localplayer");
      player.resources = new Dictionary<string, ReactiveProperty<int>> { { "wood", new ReactiveProperty<int>(150) } };
      var serverTime = container.Resolve<ServerTimeController>();
      serverTime.SetServerTime(1000000);
      container.Resolve<BuildingSystem>().Init();
      var controller = container.Resolve<BuildingsController>();
      controller.SetData("workshop_1", new BuildingDynamicModel { templateId = "WORKSHOP", level = 0, bIsBuilding = 1, targetLevel = 1, buildEndTime = 1000600 });

      Assert.True(controller.CanBeBuiltByLevel("WORKSHOP", 0));
      Assert.False(controller.CanBeBuiltByLevel("WORKSHOP", 1));
      Assert.False(controller.CanBeBuiltByLevel("WORKSHOP", 2));
      Assert.True(controller.CanBeBuiltByResources("WORKSHOP", 0));
      player.resources["wood"].Value = 50;
      Assert.False(controller.CanBeBuiltByResources("WORKSHOP", 0));
      Assert.Equal(600, controller.CalculateBuildRemainingTime("workshop_1", 1));
      Time.Skip(100);
      Engine.Step();
      Assert.Equal(500, controller.CalculateBuildRemainingTime("workshop_1", 1));
      Assert.Equal(50, controller.CalculateFinishPremiumCost("workshop_1", 1));
      Assert.Equal(3 + 60, controller.CalculateBuildPremiumCost("workshop_1", 1));
      Assert.Equal(3, container.Resolve<BuildingSystem>().GetPremiumForResource("wood", 250));
    }
  }
}
