/*
 * Exercises the building controller's lifecycle and production arithmetic through haxe.unit test
 * methods. The lifecycle tests set the clock with UpdateTime, write level entries of the "TAVERN"
 * template in place, fund the needed balances through the shared resources object, then drive
 * Create, Build, CheckBuildCompletion, FinishBuild or FinishBuildInstantly and inspect the model
 * that GetData returns. Time moves only when a test calls UpdateTime, so every check runs against
 * a clock the test set itself. The pure tests call the static production calculators with
 * hand-picked times, and testProduction ties those rates to ProduceResources and CollectResources
 * on a live building.
 */
namespace zaltanix
{
	namespace buildings
	{

		namespace test
		{
			public partial class UnitTests : global::haxe.unit.TestCase
			{
				/// <summary>
				/// Walks one building from creation to level 0, checking that costs are charged up
				/// front, that the building sits at level -1 while under construction, and that
				/// finishing after exactly the build duration succeeds.
				/// </summary>
				public virtual void testCreation()
				{
					// Pins the clock to 0 so the 10-second build below starts at a known time and
					// ends exactly at time 10.
					this.controller.UpdateTime(0);
					global::zaltanix.buildings.BuildingStaticModel tavern_template = default(global::zaltanix.buildings.BuildingStaticModel);
					global::zaltanix.buildings.BuildingDynamicModel tavern = default(global::zaltanix.buildings.BuildingDynamicModel);
					tavern_template = this.controller.GetTemplate("TAVERN");
					// Only index 0 is set, which is the entry Create reads for the first build.
					// The assertions further down only hold if Create sees these in-place edits to
					// the template.
					tavern_template.max_per_main_building_level[0] = 1;
					tavern_template.build_duration[0] = 10;
					tavern_template.build_resource_1[0] = "wood";
					tavern_template.build_cost_1[0] = 100;
					tavern_template.build_resource_2[0] = "gold";
					tavern_template.build_cost_2[0] = 50;
					// Wood 500 and gold 100 leave room for the 100 wood and 50 gold costs. These
					// asserts confirm the starting balances, so the later drop to 400 can only
					// come from Create.
					this.resources.Set(tavern_template.build_resource_1[0], 500);
					this.resources.Set(tavern_template.build_resource_2[0], 100);
					// Each assertion's DynamicObject carries the method and class names as
					// strings, the same pattern used by every assertion in the file.
					this.assertEquals(500, this.resources.Get(tavern_template.build_resource_1[0]), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{456.0}));
					this.assertEquals(100, this.resources.Get(tavern_template.build_resource_2[0]), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{457.0}));
					// Passes the template's own id rather than a literal, so the building is tied
					// to the template that was just edited. The null third argument is passed the
					// same way in every Create call in this file.
					bool res = this.controller.Create("Test_Building_Data_01", tavern_template.id, default(string));
					this.assertTrue(res, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{461.0}));
					// 500 − 100 = 400 shows Create deducts the level-0 wood cost immediately
					// instead of on completion. The gold balance, 100 − 50 = 50, is not checked.
					this.assertEquals(400, this.resources.Get(tavern_template.build_resource_1[0]), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{462.0}));
					tavern = this.controller.GetData("Test_Building_Data_01");
					// The flag is an int compared with 1, not a bool; this test reads 1 as "under
					// construction".
					bool tmp = tavern.bIsBuilding == 1;
					// Level -1 marks a building whose first level is not finished yet; it only
					// becomes 0 after the build completes.
					this.assertEquals(-1, tavern.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{468.0}));
					this.assertTrue(tmp, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{469.0}));
					this.assertEquals(0, tavern.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{470.0}));
					// Moves the clock to 10, exactly start 0 plus duration 10, so this also probes
					// the boundary case where elapsed time equals the duration.
					this.controller.UpdateTime(10);
					res = this.controller.FinishBuild("Test_Building_Data_01");
					this.assertTrue(res, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{476.0}));
					// tavern was fetched before FinishBuild and is not re-fetched, so this
					// assertion expects GetData to hand back the same object that FinishBuild
					// updates.
					this.assertEquals(0, tavern.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{477.0}));
				}


				/// <summary>
				/// Checks that a build reported as complete can be finished and that the production
				/// clock starts at the finish time.
				/// </summary>
				public virtual void testCheckFinished()
				{
					this.controller.UpdateTime(0);
					global::zaltanix.buildings.BuildingStaticModel tavern_template = default(global::zaltanix.buildings.BuildingStaticModel);
					global::zaltanix.buildings.BuildingDynamicModel tavern = default(global::zaltanix.buildings.BuildingDynamicModel);
					tavern_template = this.controller.GetTemplate("TAVERN");
					// A cap of 99 keeps the per-level limit out of the way, so buildings left over
					// from other tests under "TAVERN" should not block this Create.
					tavern_template.max_per_main_building_level[0] = 99;
					// A 2-second build finishes well before the clock moves to 5.
					tavern_template.build_duration[0] = 2;
					// The balances are set to exactly the template's current costs, so Create must
					// accept a balance equal to the price. Costs are read from the template rather
					// than restated, so this works whatever values earlier edits left in it.
					this.resources.Set(tavern_template.build_resource_1[0], tavern_template.build_cost_1[0]);
					this.resources.Set(tavern_template.build_resource_2[0], tavern_template.build_cost_2[0]);
					this.controller.UpdateTime(0);
					// Uses the literal "TAVERN" as the template id, unlike testCreation, which
					// passed tavern_template.id.
					this.assertTrue(this.controller.Create("Test_Building_Data_02", "TAVERN", default(string)), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckFinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{504.0}));
					// 5 seconds after a 2-second build started at 0, so the build is past due.
					this.controller.UpdateTime(5);
					bool res = this.controller.CheckBuildCompletion("Test_Building_Data_02");
					this.assertTrue(res, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckFinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{509.0}));
					if (res)
					{
						// The result of FinishBuildInstantly is not asserted; the level and flag
						// checks below are what show it took effect.
						res = this.controller.FinishBuildInstantly("Test_Building_Data_02", default(string));
					}
					tavern = this.controller.GetData("Test_Building_Data_02");
					bool tmp = tavern.bIsBuilding == 1;
					// Level 0 and a flag other than 1 mean the first level is finished and the
					// building is no longer under construction.
					this.assertEquals(0, tavern.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckFinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{520.0}));
					this.assertFalse(tmp, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckFinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{521.0}));
					this.assertEquals(0, tavern.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckFinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{522.0}));
					// Expects 5, the clock value when the build was finished, rather than 0
					// (creation) or 2 (when the build became due). Production is counted from the
					// moment the building is finished.
					this.assertEquals(5, tavern.lastProductionTime, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckFinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{523.0}));
				}


				/// <summary>
				/// Checks that asking about completion halfway through a build reports false and
				/// leaves the building untouched.
				/// </summary>
				public virtual void testCheckUnfinished()
				{
					this.controller.UpdateTime(0);
					global::zaltanix.buildings.BuildingStaticModel tavern_template = default(global::zaltanix.buildings.BuildingStaticModel);
					global::zaltanix.buildings.BuildingDynamicModel tavern = default(global::zaltanix.buildings.BuildingDynamicModel);
					tavern_template = this.controller.GetTemplate("TAVERN");
					tavern_template.max_per_main_building_level[0] = 1;
					tavern_template.build_resource_1[0] = "wood";
					tavern_template.build_cost_1[0] = 100;
					// The second cost slot uses the resource name "none" with cost 0, whose
					// balance is never set. Create must still succeed, so a zero cost must not
					// require any balance.
					tavern_template.build_resource_2[0] = "none";
					tavern_template.build_cost_2[0] = 0;
					// 200 wood covers the 100-wood cost.
					this.resources.Set("wood", 200);
					// The duration is written after the balance; order does not matter here
					// because Create is the first call to read either value.
					tavern_template.build_duration[0] = 10;
					this.controller.UpdateTime(0);
					this.assertTrue(this.controller.Create("Test_Building_Data_03", "TAVERN", default(string)), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckUnfinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{549.0}));
					// 5 of 10 seconds have passed, so the build is only half done.
					this.controller.UpdateTime(5);
					// The false result is not followed by any finish call, so the assertions below
					// also show that a negative check changes nothing.
					this.assertFalse(this.controller.CheckBuildCompletion("Test_Building_Data_03"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckUnfinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{554.0}));
					tavern = this.controller.GetData("Test_Building_Data_03");
					bool tmp = tavern.bIsBuilding == 1;
					// Still level -1 and still flagged as building: the unfinished check neither
					// advances the level nor clears the construction flag.
					this.assertEquals(-1, tavern.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckUnfinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{560.0}));
					this.assertTrue(tmp, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckUnfinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{561.0}));
					this.assertEquals(0, tavern.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckUnfinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{562.0}));
				}


				/// <summary>
				/// Builds level 0 instantly and then upgrades to level 1, checking that the upgrade
				/// waits for its own duration and lands on level 1.
				/// </summary>
				public virtual void testUpgrade()
				{
					this.controller.UpdateTime(0);
					global::zaltanix.buildings.BuildingStaticModel tavern_template = default(global::zaltanix.buildings.BuildingStaticModel);
					global::zaltanix.buildings.BuildingDynamicModel tavern = default(global::zaltanix.buildings.BuildingDynamicModel);
					tavern_template = this.controller.GetTemplate("TAVERN");
					tavern_template.max_per_main_building_level[0] = 1;
					// A level-0 duration of 0 makes the first build due immediately at time 0.
					tavern_template.build_duration[0] = 0;
					tavern_template.build_resource_1[0] = "wood";
					tavern_template.build_cost_1[0] = 100;
					tavern_template.build_resource_2[0] = "none";
					tavern_template.build_cost_2[0] = 0;
					// Index 1 holds the costs and duration for the upgrade to level 1: 100 wood,
					// nothing else, and 10 seconds.
					tavern_template.build_resource_1[1] = "wood";
					tavern_template.build_cost_1[1] = 100;
					tavern_template.build_resource_2[1] = "none";
					tavern_template.build_cost_2[1] = 0;
					tavern_template.build_duration[1] = 10;
					// 9999 wood easily covers both 100-wood charges, so balances cannot be why
					// either step fails.
					this.resources.Set("wood", 9999);
					bool res = this.controller.Create("Test_Building_Data_04", "TAVERN", default(string));
					this.assertTrue(res, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{591.0}));
					// No finish call sits between Create and Build. With a level-0 duration of 0,
					// the test expects the upgrade request for level 1 to be accepted straight
					// away at time 0.
					res = this.controller.Build("Test_Building_Data_04", 1, default(string));
					this.assertTrue(res, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{595.0}));
					// Time 20 is past the 10-second upgrade duration, even though both the initial
					// build and the upgrade started at time 0.
					this.controller.UpdateTime(20);
					bool finished = this.controller.CheckBuildCompletion("Test_Building_Data_04");
					this.assertTrue(finished, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{600.0}));
					// This step is what actually moves the level forward; CheckBuildCompletion
					// only reports that the upgrade is due.
					finished = this.controller.FinishBuildInstantly("Test_Building_Data_04", default(string));
					this.assertTrue(finished, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{604.0}));
					tavern = this.controller.GetData("Test_Building_Data_04");
					bool tmp = tavern.bIsBuilding == 1;
					// Level 1 with the construction flag cleared shows the upgrade finished and
					// the building is idle again.
					this.assertEquals(1, tavern.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{610.0}));
					this.assertFalse(tmp, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{611.0}));
				}


				/// <summary>
				/// Probes CalculateBoostedProduction with a production of 10 and factor 2. Every
				/// expected value fits 10 × overlap / 3600, where the overlap is the part of the
				/// span from the 2nd to the 6th argument that falls inside the window running from
				/// the 3rd argument for the 4th argument's seconds.
				/// </summary>
				public virtual void testBoostedProduction()
				{
					// The 0–3600 span exactly matches the 0–3600 window, giving 3600 s of overlap
					// and 10 × 3600 / 3600 = 10.
					double boosted_part = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(10.0, 0, 0, 3600, 2.0, 3600);
					this.assertEquals(10.0, boosted_part, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{633.0}));
					// The window runs 7200–10800, entirely after the 0–3600 span, so there is no
					// overlap and the result is 0.
					boosted_part = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(10.0, 0, 7200, 3600, 2.0, 3600);
					this.assertEquals(0.0, boosted_part, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{645.0}));
					// A span of 0–3601 still overlaps the 0–3600 window by only 3600 s, so the
					// result stays 10 rather than growing with the span.
					boosted_part = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(10.0, 0, 0, 3600, 2.0, 3601);
					this.assertEquals(10.0, boosted_part, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{657.0}));
					// The span starts at 4000, after the window ends at 3600, so nothing is
					// boosted even though the span is long.
					boosted_part = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(10.0, 4000, 0, 3600, 2.0, 10000);
					this.assertEquals(0.0, boosted_part, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{669.0}));
					// 0–1800 overlaps the window for 1800 s: 10 × 1800 / 3600 = 5.
					boosted_part = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(10.0, 0, 0, 3600, 2.0, 1800);
					this.assertEquals(5.0, boosted_part, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{681.0}));
					// 1800–2160 gives 360 s of overlap: 10 × 360 / 3600 = 1.
					boosted_part = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(10.0, 1800, 0, 3600, 2.0, 2160);
					this.assertEquals(1.0, boosted_part, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{693.0}));
					// 1800–10000 is clipped at the window's end at 3600, leaving 1800 s: 10 × 1800
					// / 3600 = 5.
					boosted_part = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(10.0, 1800, 0, 3600, 2.0, 10000);
					this.assertEquals(5.0, boosted_part, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{705.0}));
				}


				/// <summary>
				/// Probes CalculateRegularProduction. Every expected value equals the first
				/// argument times the difference of the other two divided by 3600, so production is
				/// per 3600 seconds.
				/// </summary>
				public virtual void testRegularProduction()
				{
					double resources_to_produce = 0.0;
					double regular_part = 0.0;
					resources_to_produce = 10.0;
					regular_part = global::zaltanix.buildings.BuildingsController.CalculateRegularProduction(resources_to_produce, 0, 3600);
					this.assertEquals(10.0, regular_part, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testRegularProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{721.0}));
					resources_to_produce = 10.0;
					// 7200 seconds is two periods: 10 × 7200 / 3600 = 20.
					regular_part = global::zaltanix.buildings.BuildingsController.CalculateRegularProduction(resources_to_produce, 0, 7200);
					this.assertEquals(20.0, regular_part, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testRegularProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{729.0}));
					resources_to_produce = 10.0;
					// Only the difference matters: 3600 to 7200 is one period, so the result is
					// 10, the same as 0 to 3600.
					regular_part = global::zaltanix.buildings.BuildingsController.CalculateRegularProduction(resources_to_produce, 3600, 7200);
					this.assertEquals(10.0, regular_part, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testRegularProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{737.0}));
					resources_to_produce = 10.0;
					// A zero-length span produces nothing.
					regular_part = global::zaltanix.buildings.BuildingsController.CalculateRegularProduction(resources_to_produce, 0, 0);
					this.assertEquals(0.0, regular_part, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testRegularProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{745.0}));
					resources_to_produce = 10.0;
					// 360 seconds is a tenth of a period: 10 × 360 / 3600 = 1.
					regular_part = global::zaltanix.buildings.BuildingsController.CalculateRegularProduction(resources_to_produce, 0, 360);
					this.assertEquals(1.0, regular_part, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testRegularProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{753.0}));
				}


				/// <summary>
				/// Probes CalculateProduction with a boost window of 1800–3600 and factor 2. Each
				/// expected total equals the regular part, 10 × elapsed / 3600, plus the boosted
				/// part computed as in testBoostedProduction.
				/// </summary>
				public virtual void testTotalProduction()
				{
					double resources_to_produce = 0.0;
					// 0 to 1800 ends where the window begins: regular 5, boost 0, total 5.
					resources_to_produce = global::zaltanix.buildings.BuildingsController.CalculateProduction(10.0, 0, 1800, 1800, 2.0, 1800);
					this.assertEquals(5.0, resources_to_produce, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{775.0}));
					// 0 to 3600: regular 10, plus 1800 s inside the window worth 5, total 15.
					resources_to_produce = global::zaltanix.buildings.BuildingsController.CalculateProduction(10.0, 0, 1800, 1800, 2.0, 3600);
					this.assertEquals(15.0, resources_to_produce, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{786.0}));
					// 0 to 5400: regular 15, with the boost still capped at 5 because the window
					// closed at 3600, total 20.
					resources_to_produce = global::zaltanix.buildings.BuildingsController.CalculateProduction(10.0, 0, 1800, 1800, 2.0, 5400);
					this.assertEquals(20.0, resources_to_produce, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{797.0}));
					// 0 to 7200: regular 20 plus the same capped 5, total 25.
					resources_to_produce = global::zaltanix.buildings.BuildingsController.CalculateProduction(10.0, 0, 1800, 1800, 2.0, 7200);
					this.assertEquals(25.0, resources_to_produce, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{808.0}));
					// 1800 to 3600 lies entirely inside the window: regular 5 plus boost 5, total
					// 10.
					resources_to_produce = global::zaltanix.buildings.BuildingsController.CalculateProduction(10.0, 1800, 1800, 1800, 2.0, 3600);
					this.assertEquals(10.0, resources_to_produce, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{819.0}));
					// 1800 to 7200: regular 15 plus 5 from the window's 1800 s, total 20.
					resources_to_produce = global::zaltanix.buildings.BuildingsController.CalculateProduction(10.0, 1800, 1800, 1800, 2.0, 7200);
					this.assertEquals(20.0, resources_to_produce, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{830.0}));
					// The span starts at 3600, just as the window ends, so only the regular 10
					// remains.
					resources_to_produce = global::zaltanix.buildings.BuildingsController.CalculateProduction(10.0, 3600, 1800, 1800, 2.0, 7200);
					this.assertEquals(10.0, resources_to_produce, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{841.0}));
				}


				/// <summary>
				/// Runs a finished building through repeated produce-and-collect cycles, checking
				/// the per-3600-second rate, the storage cap and how the production clock advances.
				/// </summary>
				public virtual void testProduction()
				{
					this.controller.UpdateTime(0);
					global::zaltanix.buildings.BuildingStaticModel tavern_template = default(global::zaltanix.buildings.BuildingStaticModel);
					global::zaltanix.buildings.BuildingDynamicModel tavern = default(global::zaltanix.buildings.BuildingDynamicModel);
					int produced = 0;
					int collected = 0;
					tavern_template = this.controller.GetTemplate("TAVERN");
					tavern_template.max_per_main_building_level[0] = 99;
					// Level 0 produces gold at 10 per 3600 seconds and can hold at most 20.
					tavern_template.resource_produced[0] = "gold";
					tavern_template.resource_production[0] = 10;
					tavern_template.resource_storage[0] = 20;
					// A zero boost duration with factor 1.0 removes any boosted share, so every
					// amount below is purely the regular rate.
					tavern_template.boost_duration = 0;
					tavern_template.boost_factor = 1.0;
					this.resources.Set(tavern_template.build_resource_1[0], tavern_template.build_cost_1[0]);
					this.resources.Set(tavern_template.build_resource_2[0], tavern_template.build_cost_2[0]);
					// The premium balance is funded with CalculateConversionToPremium's value for
					// the level-0 build duration. FinishBuildInstantly is then called at time 0,
					// before any build time has passed.
					this.resources.Set(this.resources.GetPremiumId(), this.resources.CalculateConversionToPremium("time", tavern_template.build_duration[0]));
					bool res = this.controller.Create("Test_Building_Data_01", "TAVERN", default(string));
					this.assertTrue(res, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{874.0}));
					res = this.controller.FinishBuildInstantly("Test_Building_Data_01", default(string));
					this.assertTrue(res, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{878.0}));
					// Producing at time 0, the finish time, covers zero elapsed seconds, so both
					// produced and collected must be 0.
					produced = this.controller.ProduceResources("Test_Building_Data_01");
					collected = this.controller.CollectResources("Test_Building_Data_01");
					tavern = this.controller.GetData("Test_Building_Data_01");
					this.assertEquals(0, produced, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{885.0}));
					this.assertEquals(0, collected, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{886.0}));
					this.assertEquals(0, tavern.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{887.0}));
					// 1800 seconds after the finish: 10 × 1800 / 3600 = 5, which is under the 20
					// cap. The stored amount is read from the same tavern object without a fresh
					// GetData call.
					this.controller.UpdateTime(1800);
					produced = this.controller.ProduceResources("Test_Building_Data_01");
					this.assertEquals(5, produced, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{893.0}));
					this.assertEquals(5, tavern.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{894.0}));
					// Collecting returns the stored 5 and empties the store back to 0.
					collected = this.controller.CollectResources("Test_Building_Data_01");
					this.assertEquals(5, collected, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{898.0}));
					this.assertEquals(0, tavern.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{899.0}));
					// Only 3600 − 1800 = 1800 seconds count, giving 5 again. This shows the
					// previous ProduceResources moved the production clock to 1800.
					this.controller.UpdateTime(3600);
					produced = this.controller.ProduceResources("Test_Building_Data_01");
					this.assertEquals(5, produced, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{904.0}));
					this.assertEquals(5, tavern.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{905.0}));
					collected = this.controller.CollectResources("Test_Building_Data_01");
					this.assertEquals(5, collected, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{909.0}));
					this.assertEquals(0, tavern.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{910.0}));
					// 18000 − 3600 = 14400 seconds would give 40, but the store holds at most 20,
					// so 20 is produced.
					this.controller.UpdateTime(18000);
					produced = this.controller.ProduceResources("Test_Building_Data_01");
					this.assertEquals(20, produced, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{915.0}));
					this.assertEquals(20, tavern.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{916.0}));
					collected = this.controller.CollectResources("Test_Building_Data_01");
					this.assertEquals(20, collected, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{919.0}));
					this.assertEquals(0, tavern.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{920.0}));
					// Only 360 seconds since 18000 count, giving 10 × 360 / 3600 = 1. The 20 units
					// lost to the cap were not carried over, and the clock still advanced to
					// 18000.
					this.controller.UpdateTime(18360);
					produced = this.controller.ProduceResources("Test_Building_Data_01");
					this.assertEquals(1, produced, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{925.0}));
					this.assertEquals(1, tavern.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{926.0}));
				}


			}
		}
	}
}
