/*
 * Unit tests that run a building through the shared controller and resources fields, checking
 * production and collection and the premium cost of instant construction. Each test first edits
 * the template from GetTemplate, then creates a building by string id, so those edits have to come
 * before Create or CreateInstantly. Time moves only through controller.UpdateTime. The tests check
 * the amounts returned by ProduceCombinedResources, ProduceResources and CollectResources, the
 * building's storedResources, and the player's balances.
 */
namespace zaltanix.buildings.test
{
	public partial class UnitTests : haxe.unit.TestCase
	{
		
		/// <summary>
		/// A mine is set to make 2 lives per hour with storage of 5. It is built with a normal
		/// Create and then finished with premium. The asserts show that production depends on how
		/// many lives the player already holds, not only on the time that has passed.
		/// </summary>
		public virtual void  testCombinedProduction()
		{
			controller.UpdateTime(0);
			
			BuildingStaticModel @template = null;
			BuildingDynamicModel building = null;
			int storedResources = 0;
			int gainedPremium = 0;
			
			// The test relies on edits to the returned template changing what the Create call
			// below does.
			@template = controller.GetTemplate("LIFE_MINE");
			@template.max_per_main_building_level[0] = 99;
			@template.resource_produced[0] = "lives";
			@template.resource_production[0] = 2;
			@template.resource_storage[0] = 5;
			@template.boost_duration = 0;
			@template.boost_factor = 1;
			@template.build_duration[0] = 10;
			
			// Set resources to build it
			resources.Set(@template.resource_produced[0], 5);
			resources.Set(@template.build_resource_1[0], @template.build_cost_1[0]);
			resources.Set(@template.build_resource_2[0], @template.build_cost_2[0]);
			// The premium balance is set to exactly the premium value of the build time, so
			// FinishBuildInstantly below can afford to skip the 10-unit build.
			resources.Set(resources.GetPremiumId(), resources.CalculateConversionToPremium("time", @template.build_duration[0]));
            
			// Create building
			bool result = controller.Create("Test_Building_Data_01", "LIFE_MINE", null);
			assertTrue(result);
			
			// Finish the building process
			result = controller.FinishBuildInstantly("Test_Building_Data_01", null);
			assertTrue(result);
			
			// No time has passed - Produce resources on the first level (1)
			storedResources  = controller.ProduceCombinedResources("Test_Building_Data_01");
			gainedPremium = controller.CollectResources("Test_Building_Data_01");
			building = controller.GetData("Test_Building_Data_01");
			assertEquals(0, storedResources);
			assertEquals(0, gainedPremium);
			assertEquals(0, building.storedResources);
			
			// 30 minutes have passed - Produce resources on the first level (1)
			controller.UpdateTime(1800);
			storedResources  = controller.ProduceCombinedResources("Test_Building_Data_01");
			assertEquals(0, storedResources);
			assertEquals(0, building.storedResources);
			
			// Once the player's lives are emptied, the same production call is expected to yield 1
			// instead of 0.
			resources.Set(@template.resource_produced[0], 0);
			controller.UpdateTime(1800);
			storedResources  = controller.ProduceCombinedResources("Test_Building_Data_01");
			// The test expects the controller's last operation code to read 200 after this
			// production.
			assertEquals(200, controller.lastOperation.errorCode);
			assertEquals(1, storedResources);
			assertEquals(1, building.storedResources);
			gainedPremium = controller.CollectResources("Test_Building_Data_01");
			assertEquals(1, gainedPremium);
			assertEquals(0, building.storedResources);

			controller.UpdateTime(3600);
			storedResources  = controller.ProduceCombinedResources("Test_Building_Data_01");
			assertEquals(200, controller.lastOperation.errorCode);
			assertEquals(1, storedResources);
			assertEquals(1, building.storedResources);
			gainedPremium = controller.CollectResources("Test_Building_Data_01");
			assertEquals(1, gainedPremium);
			assertEquals(0, building.storedResources);
			// The lives were set to 0, then two collections of 1 each were made, so the test
			// expects the balance to be 0 + 1 + 1 = 2.
			assertEquals(2, resources.Get(@template.resource_produced[0]));
			
			// With the player holding 2 lives, the test expects 3 to be stored after this jump,
			// and all 3 to be handed out by the next collect.
			controller.UpdateTime(3600 * 5);
			storedResources  = controller.ProduceCombinedResources("Test_Building_Data_01");
			assertEquals(3, storedResources);
			assertEquals(3, building.storedResources);
			
			gainedPremium = controller.CollectResources("Test_Building_Data_01");
			assertEquals(3, gainedPremium);
			assertEquals(0, building.storedResources);
		}
		
		/// <summary>
		/// An energy building with zero build time and "none" costs is placed at once by Create. It
		/// makes 30 lives per hour with storage of 60, and the player starts with 0 lives.
		/// </summary>
		public virtual void  testCombinedProductionFail()
		{
			BuildingStaticModel @template = null;
			BuildingDynamicModel building = null;
			int storedResources = 0;
			int gainedPremium = 0;
			
			@template = controller.GetTemplate("RINGS_ENERGY");
			// Set building to be placed instantly
			@template.build_duration[0] = 0;
			@template.build_resource_1[0] = "none";
			@template.build_cost_1[0] = 0;
			@template.build_resource_2[0] = "none";
			@template.build_cost_2[0] = 0;
			
			@template.resource_production[0] = 30;
			@template.resource_storage[0] = 60;
			@template.resource_produced[0] = "lives";
			
			resources.Set("lives", 0);
			
			// Create building
			assertTrue(controller.Create("Test_Building_Data_01", "RINGS_ENERGY", null));
			
			storedResources  = controller.ProduceCombinedResources("Test_Building_Data_01");
			gainedPremium = controller.CollectResources("Test_Building_Data_01");
			building = controller.GetData("Test_Building_Data_01");
			assertEquals(0, storedResources);
			assertEquals(0, gainedPremium);
			assertEquals(0, building.storedResources);
			
			controller.UpdateTime(3600);
			
			//  Resources produced up to 30
			storedResources  = controller.ProduceCombinedResources("Test_Building_Data_01");
			gainedPremium = controller.CollectResources("Test_Building_Data_01");
			// The collected amount is stored into lives by hand, so the next production sees a
			// balance of 30.
			resources.Store("lives", gainedPremium);
			assertEquals(30, storedResources);
			assertEquals(30, gainedPremium);
			assertEquals(0, building.storedResources);
			
			// Calling production again without moving time is expected to give 0, so the same
			// interval is not counted twice.
			storedResources  = controller.ProduceCombinedResources("Test_Building_Data_01");
			gainedPremium = controller.CollectResources("Test_Building_Data_01");
			resources.Store("lives", gainedPremium);
			assertEquals(0, storedResources);
			assertEquals(0, gainedPremium);
			assertEquals(0, building.storedResources);

			// The clock moves to 3780, 180 seconds past the last production, and the test expects
			// nothing to be produced or collected.
			controller.UpdateTime(3780);
			storedResources  = controller.ProduceCombinedResources("Test_Building_Data_01");
			gainedPremium = controller.CollectResources("Test_Building_Data_01");
			assertEquals(0, storedResources);
			assertEquals(0, gainedPremium);
			assertEquals(0, building.storedResources);
		}
		
		/// <summary>
		/// The player starts with 60 lives, equal to resource_storage, so the test expects no
		/// production even after an hour.
		/// </summary>
		public virtual void  testCombinedProductionWhenFull()
		{
			BuildingStaticModel @template = null;
			BuildingDynamicModel building = null;
			int storedResources = 0;
			int gainedPremium = 0;
			
			@template = controller.GetTemplate("RINGS_ENERGY");
			// Set building to be placed instantly
			@template.build_duration[0] = 0;
			@template.build_resource_1[0] = "none";
			@template.build_cost_1[0] = 0;
			@template.build_resource_2[0] = "none";
			@template.build_cost_2[0] = 0;
			
			@template.resource_production[0] = 30;
			@template.resource_storage[0] = 60;
			@template.resource_produced[0] = "lives";
			resources.Set("lives", 60);
			
			// Create building
			assertTrue(controller.Create("Test_Building_Data_01", "RINGS_ENERGY", null));
			
			storedResources  = controller.ProduceCombinedResources("Test_Building_Data_01");
			gainedPremium = controller.CollectResources("Test_Building_Data_01");
			building = controller.GetData("Test_Building_Data_01");
			assertEquals(0, storedResources);
			assertEquals(0, gainedPremium);
			assertEquals(0, building.storedResources);
			
			controller.UpdateTime(3600);
			
			storedResources  = controller.ProduceCombinedResources("Test_Building_Data_01");
			gainedPremium = controller.CollectResources("Test_Building_Data_01");
			resources.Store("lives", gainedPremium);
			assertEquals(0, storedResources);
			assertEquals(0, gainedPremium);
			assertEquals(0, building.storedResources);
			
			// Spending 3 lives without moving time is expected to produce nothing, so freed room
			// alone does not trigger output.
			resources.Spend("lives", 3);
			storedResources  = controller.ProduceCombinedResources("Test_Building_Data_01");
			gainedPremium = controller.CollectResources("Test_Building_Data_01");
			assertEquals(0, storedResources);
			assertEquals(0, gainedPremium);
			assertEquals(0, building.storedResources);
		}
		
		/// <summary>
		/// A tavern is set to make 2 gold per hour. This checks that output is not lost when it
		/// falls between whole units.
		/// </summary>
		public virtual void  testProductionPrecision()
		{
			controller.UpdateTime(0);
			
			BuildingStaticModel @template = controller.GetTemplate("TAVERN");
			@template.max_per_main_building_level[0] = 99;
			@template.resource_produced[0] = "gold";
			@template.resource_production[0] = 2;
			@template.resource_storage[0] = 10;
			@template.boost_duration = 0;
			@template.boost_factor = 1;
			
			// Set resources to build it
			resources.Set(@template.build_resource_1[0], @template.build_cost_1[0]);
			resources.Set(@template.build_resource_2[0], @template.build_cost_2[0]);
			resources.Set(resources.GetPremiumId(), resources.CalculateConversionToPremium("time", @template.build_duration[0]));
            
			// Create building
			bool result = controller.Create("Test_Building_Data_01", "TAVERN", null);
			assertTrue(result);
			
			// Finish the building process
			result = controller.FinishBuildInstantly("Test_Building_Data_01", null);
			assertTrue(result);
			
			// Check that the production is done with precision
			controller.UpdateTime(45 * 60);
			int collected = controller.ProduceResources("Test_Building_Data_01");
			assertEquals(1, collected);
			controller.UpdateTime(60 * 60);
			collected = controller.ProduceResources("Test_Building_Data_01");
			assertEquals(1, collected);
		}
		
		/// <summary>
		/// Checks what instant construction costs in gems under different build durations, and when
		/// the instant path is refused.
		/// </summary>
		public virtual void  testInstantBuilding()
		{
			controller.UpdateTime(0);
			
			BuildingStaticModel @template = null;
			BuildingDynamicModel building = null;
			@template = controller.GetTemplate("TAVERN");
			@template.max_per_main_building_level[0] = 999;
			@template.build_resource_1[0] = "wood";
			@template.build_cost_1[0] = 100;
			@template.build_resource_2[0] = "none";
			@template.build_cost_2[0] = 0;
			
			// Set resources to build it
			resources.Set("wood", 99999);
			resources.Set(resources.GetPremiumId(), 99999);
			
			//// Instant finish
			// Instant build - create
			@template.build_duration[0] = 10;
			@template.build_resource_1[0] = "wood";
			@template.build_cost_1[0] = 100;
			@template.build_resource_2[0] = "none";
			@template.build_cost_2[0] = 0;
			resources.Set("gems", 500);
			// With a build duration of 10, creating instantly is expected to take 2 gems, so 500
			// becomes 498.
			bool result = controller.CreateInstantly("Test_Building_Data_01", "TAVERN", null);
			assertTrue(result);
			assertEquals(498, resources.Get("gems"));
			
			// Instant build - build
			@template.build_duration[1] = 10;
			resources.Set("gems", 500);
			// Upgrading from level 0 uses build_duration[1]. At 10 it is expected to cost the same
			// 2 gems.
			result = controller.BuildInstantly("Test_Building_Data_01", 0, null);
			assertTrue(result);
			assertEquals(498, resources.Get("gems"));
			
			// Instant build - create - error 
			@template.build_duration[0] = 0;
			resources.Set("gems", 500);
			result = controller.Create("Test_Building_Data_02", "TAVERN", null);
			assertTrue(result);
			result = controller.FinishBuildInstantly("Test_Building_Data_02", null);
			assertFalse(result);
			assertEquals(500, resources.Get("gems"));
			
			// Instant build - createInstantly
			@template.build_duration[0] = 0;
			resources.Set("gems", 500);
			// CreateInstantly with zero duration is still expected to charge 1 gem. It leaves the
			// building at level 0 and not under construction.
			result = controller.CreateInstantly("Test_Building_Data_03", "TAVERN", null);
			building = controller.GetData("Test_Building_Data_03");
			assertTrue(result);
			assertEquals(0, building.bIsBuilding);
			assertEquals(0, building.level);
			assertEquals(499, resources.Get("gems"));
			
			// Instant build - buildInstantly
			@template.build_duration[1] = 0;
			// Gems are set to exactly the computed cost for level 1. A successful BuildInstantly
			// must then spend all of them, leaving 0.
			int cost = controller.CalculateBuildPremiumCost("Test_Building_Data_03", 1);
			resources.Set("gems", cost);
			result = controller.BuildInstantly("Test_Building_Data_03", 1, null);
			assertTrue(result);
			assertEquals(0, resources.Get("gems"));
		}
    }
}
