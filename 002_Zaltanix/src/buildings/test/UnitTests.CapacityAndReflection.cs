/*
 * Tests how BuildingsController ties production and storage to a building's finished level. A new
 * building at level -1 produces nothing and adds no capacity, finishing restarts the production
 * clock, and an upgrade keeps the previous level's storage until it completes. Each test takes the
 * TAVERN template from the controller and rewrites its level entries, so costs are zero and
 * durations, rates and storage are known. It then moves the controller's absolute clock with
 * UpdateTime. The reflection overrides tie hash values to the resources and controller fields and
 * to every test, so a test runs by hash only when it has a case in both __hx_getField and
 * __hx_invokeField.
 */
using System;
using haxe.root;

namespace zaltanix.buildings.test{




public partial class UnitTests : global::haxe.unit.TestCase{
	
	/// <summary>
	/// Checks that a building still under construction yields nothing, and that production only
	/// counts time after it is finished. The template is edited in place before Create, so the
	/// values set here are what the controller reads for level 0.
	/// </summary>
	public virtual   void testProduceWhileCreating(){
		global::zaltanix.buildings.BuildingStaticModel testTavern = default(global::zaltanix.buildings.BuildingStaticModel);
		bool res = default(bool);
		global::zaltanix.buildings.BuildingDynamicModel building_data = default(global::zaltanix.buildings.BuildingDynamicModel);
		// GetTemplate returns null for a null or unknown id, so the assertion that follows stops
		// the test before any indexing into a missing template.
		testTavern = this.controller.GetTemplate(((string) (@"TAVERN") ));
		this.assertFalse((testTavern == default(global::zaltanix.buildings.BuildingStaticModel)), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduceWhileCreating", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2972) )}));
		// Index 0 of each per-level array is the first built level. Costs are zeroed so Create
		// succeeds without any resources in the warehouse.
		testTavern.max_per_main_building_level[((int) (0) )] = ((int) (1) );
		// With zero costs IsFree treats both cost entries as free, so HasResources passes with an
		// empty warehouse and Pay spends nothing. The limit of 1 set above is compared by
		// CanCreate at GetMainLevel(), which is 0 when no main building is found, so exactly one
		// TAVERN may exist.
		testTavern.build_cost_1[((int) (0) )] = ((int) (0) );
		testTavern.build_cost_2[((int) (0) )] = ((int) (0) );
		// 60 seconds to build and 60 gold of production, with 60 of storage. The assertions
		// further down depend on these three numbers.
		testTavern.build_duration[((int) (0) )] = ((int) (60) );
		testTavern.resource_produced[((int) (0) )] = ((string) (@"gold") );
		// resource_production is a rate per hour: CalculateRegularProduction multiplies it by the
		// elapsed seconds and divides by 3600.
		testTavern.resource_production[((int) (0) )] = ((int) (60) );
		// resource_storage bounds Produce: room is storage minus storedResources, and a count that
		// reaches room is cut down to it.
		testTavern.resource_storage[((int) (0) )] = ((int) (60) );
		// A new building starts at level -1 with bIsBuilding set to 1 until its construction is
		// finished.
		res = this.controller.Create(((string) (@"WOSEL_WOSEL") ), ((string) (@"TAVERN") ), default(object));
		// GetData returns null for an unknown id, so a failed Create would make the later reads of
		// building_data throw instead of failing an assertion.
		building_data = this.controller.GetData(((string) (@"WOSEL_WOSEL") ));
		// Create succeeds only when the id starts with a letter and is unused, the TAVERN count is
		// below the limit, a worker is available for the template's worker_required, and the costs
		// are paid. StartBuild then sets targetLevel 0 and buildEndTime to the current clock plus
		// 60.
		this.assertTrue(res, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduceWhileCreating", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2988) )}));
		this.assertEquals(((object) (- 1) ), ((object) (building_data.level) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduceWhileCreating", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2989) )}));
		// A nonzero duration leaves bIsBuilding at 1. A duration of 0 would have made StartBuild
		// call Complete within Create itself.
		this.assertEquals(((object) (1) ), ((object) (building_data.bIsBuilding) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduceWhileCreating", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2990) )}));
		// Thirty seconds into the sixty-second build, nothing has been produced, because the
		// building is not finished.
		this.controller.UpdateTime(((int) (30) ));
		// Produce returns 0 at its level < 0 guard, before it reads any level entry of the
		// template, and leaves the building's counters untouched.
		int production = this.controller.ProduceResources(((string) (@"WOSEL_WOSEL") ));
		this.assertEquals(((object) (((int) (0) )) ), ((object) (production) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduceWhileCreating", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2996) )}));
		// Gives the warehouse exactly the premium cost of finishing, so FinishBuildInstantly has
		// just enough gems to succeed.
		this.resources.Set(((string) (@"gems") ), ((int) (this.controller.CalculateFinishPremiumCost(((string) (@"WOSEL_WOSEL") ), ((int) (0) ))) ));
		// FinishBuildInstantly refuses a building whose bIsBuilding is 0. Here it pays and calls
		// Complete, which copies targetLevel 0 into level, clears bIsBuilding and restarts
		// lastProductionTime at 30 with a remainder of 0.
		res = this.controller.FinishBuildInstantly(((string) (@"WOSEL_WOSEL") ), default(object));
		this.assertTrue(res, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduceWhileCreating", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3002) )}));
		// building_data was fetched before the finish, and it is read again here, so the
		// controller must update that same object in place rather than replace it.
		this.assertEquals(((object) (((int) (0) )) ), ((object) (building_data.level) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduceWhileCreating", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3003) )}));
		this.assertEquals(((object) (((int) (0) )) ), ((object) (building_data.bIsBuilding) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduceWhileCreating", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3004) )}));
		// Finishing right away produces 0, so the time spent under construction is not counted as
		// production time.
		production = this.controller.ProduceResources(((string) (@"WOSEL_WOSEL") ));
		// Complete set lastProductionTime to 30 and the clock is still 30, so the span from
		// lastProductionTime to now is zero and no unit is stored.
		this.assertEquals(((object) (((int) (0) )) ), ((object) (production) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduceWhileCreating", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3008) )}));
		this.assertEquals(((object) (((int) (0) )) ), ((object) (building_data.storedResources) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduceWhileCreating", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3009) )}));
		// The clock moves from 30 to 1830, which is 1800 seconds after the finish. At 60 per
		// level-0 rate this yields 30, so the rate works out to 60 per hour: 1800 / 3600 * 60 =
		// 30. The total stays under the storage cap of 60.
		this.controller.UpdateTime(((int) (1830) ));
		// Trace: room is 60 minus 0 stored, and the regular part is 60 × (1830 − 30) / 3600 = 30.
		// Floor keeps 30, and since 30 is below the room of 60 the remainder stays 0 and
		// lastProductionTime moves to 1830.
		production = this.controller.ProduceResources(((string) (@"WOSEL_WOSEL") ));
		this.assertEquals(((object) (((int) (30) )) ), ((object) (production) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduceWhileCreating", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3015) )}));
		// ProduceResources adds only to the building's storedResources and leaves the warehouse
		// alone; CollectResources is the call that moves those units into it.
		this.assertEquals(((object) (((int) (30) )) ), ((object) (building_data.storedResources) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduceWhileCreating", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3016) )}));
	}
	
	
	/// <summary>
	/// A building still marked as under construction when created, with bIsBuilding cleared by
	/// hand, must still produce nothing. So production cannot rely on bIsBuilding alone, since
	/// level stays at -1.
	/// </summary>
	public virtual   void testProductionWithCorruptedBuilding(){
		global::zaltanix.buildings.BuildingStaticModel testTavern = default(global::zaltanix.buildings.BuildingStaticModel);
		bool res = default(bool);
		global::zaltanix.buildings.BuildingDynamicModel building_data = default(global::zaltanix.buildings.BuildingDynamicModel);
		// The template edits below repeat those of testProduceWhileCreating, so a finished level 0
		// would produce 60 per hour into a storage of 60.
		testTavern = this.controller.GetTemplate(((string) (@"TAVERN") ));
		this.assertFalse((testTavern == default(global::zaltanix.buildings.BuildingStaticModel)), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProductionWithCorruptedBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3030) )}));
		testTavern.max_per_main_building_level[((int) (0) )] = ((int) (1) );
		testTavern.build_cost_1[((int) (0) )] = ((int) (0) );
		testTavern.build_cost_2[((int) (0) )] = ((int) (0) );
		testTavern.build_duration[((int) (0) )] = ((int) (60) );
		testTavern.resource_produced[((int) (0) )] = ((string) (@"gold") );
		testTavern.resource_production[((int) (0) )] = ((int) (60) );
		testTavern.resource_storage[((int) (0) )] = ((int) (60) );
		// Create leaves the building with level -1, bIsBuilding 1 and targetLevel 0.
		res = this.controller.Create(((string) (@"WOSEL_WOSEL") ), ((string) (@"TAVERN") ), default(object));
		building_data = this.controller.GetData(((string) (@"WOSEL_WOSEL") ));
		this.assertTrue(res, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProductionWithCorruptedBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3046) )}));
		this.assertEquals(((object) (- 1) ), ((object) (building_data.level) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProductionWithCorruptedBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3047) )}));
		this.assertEquals(((object) (1) ), ((object) (building_data.bIsBuilding) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProductionWithCorruptedBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3048) )}));
		// Forces the inconsistent state: not building, but still at level -1, with no level data.
		building_data.bIsBuilding = ((int) (0) );
		// A full hour would give 60 at level 0, so an answer of 0 shows that level -1 is rejected.
		this.controller.UpdateTime(((int) (3600) ));
		// Produce returns before it writes anything, so lastProductionTime and storedResources
		// keep whatever values the new record started with.
		this.assertEquals(((object) (((int) (0) )) ), ((object) (this.controller.ProduceResources(((string) (@"WOSEL_WOSEL") )))), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProductionWithCorruptedBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3056) )}));
	}
	
	
	/// <summary>
	/// Storage capacity counts only finished levels. During construction and during an upgrade, the
	/// capacity from the previous finished level stays in force.
	/// </summary>
	public virtual   void testCapacity(){
		global::zaltanix.buildings.BuildingStaticModel testTavern = default(global::zaltanix.buildings.BuildingStaticModel);
		bool res = default(bool);
		global::zaltanix.buildings.BuildingDynamicModel building_data = default(global::zaltanix.buildings.BuildingDynamicModel);
		testTavern = this.controller.GetTemplate(((string) (@"TAVERN") ));
		this.assertFalse((testTavern == default(global::zaltanix.buildings.BuildingStaticModel)), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCapacity", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3070) )}));
		testTavern.max_per_main_building_level[((int) (0) )] = ((int) (1) );
		testTavern.build_cost_1[((int) (0) )] = ((int) (0) );
		testTavern.build_cost_2[((int) (0) )] = ((int) (0) );
		testTavern.build_duration[((int) (0) )] = ((int) (60) );
		testTavern.resource_produced[((int) (0) )] = ((string) (@"gold") );
		// Production is set to zero so that no stored gold can affect what this test checks about
		// capacity.
		testTavern.resource_production[((int) (0) )] = ((int) (0) );
		// This level-0 storage is what CalculateMaxCapacity adds for the TAVERN once its level
		// reaches 0.
		testTavern.resource_storage[((int) (0) )] = ((int) (60) );
		res = this.controller.Create(((string) (@"WOSEL_WOSEL") ), ((string) (@"TAVERN") ), default(object));
		building_data = this.controller.GetData(((string) (@"WOSEL_WOSEL") ));
		this.assertTrue(res, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCapacity", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3086) )}));
		this.assertEquals(((object) (- 1) ), ((object) (building_data.level) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCapacity", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3087) )}));
		this.assertEquals(((object) (1) ), ((object) (building_data.bIsBuilding) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCapacity", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3088) )}));
		// Capacity is 0 while the building is at level -1, even though level 0 defines a storage
		// of 60.
		int max_capacity = this.controller.CalculateMaxCapacity(((string) (@"gold") ));
		// CalculateMaxCapacity skips any building whose level is below 0 before it reads
		// resource_produced, so this TAVERN contributes nothing yet.
		this.assertEquals(((object) (((int) (0) )) ), ((object) (max_capacity) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCapacity", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3092) )}));
		// The clock reaches exactly the 60-second build duration, so FinishBuild is expected to
		// accept the moment elapsed equals the duration.
		this.controller.UpdateTime(((int) (60) ));
		// CheckBuildCompletion requires bIsBuilding 1 and a clock at or past buildEndTime. The
		// expectation of success at 60 holds only when Create ran at clock 0, and Complete then
		// sets lastProductionTime to 60.
		res = this.controller.FinishBuild(((string) (@"WOSEL_WOSEL") ));
		this.assertTrue(res, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCapacity", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3097) )}));
		this.assertEquals(((object) (((int) (0) )) ), ((object) (building_data.level) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCapacity", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3098) )}));
		this.assertEquals(((object) (((int) (0) )) ), ((object) (building_data.bIsBuilding) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCapacity", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3099) )}));
		max_capacity = this.controller.CalculateMaxCapacity(((string) (@"gold") ));
		// The sum takes resource_storage[0] = 60 from this one finished gold producer; any other
		// finished gold producer in the test data would add to it.
		this.assertEquals(((object) (((int) (60) )) ), ((object) (max_capacity) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCapacity", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3103) )}));
		// Level 1 data is filled in only after level 0 has finished, and before Build asks to
		// upgrade to level 1.
		testTavern.max_per_main_building_level[((int) (1) )] = ((int) (1) );
		testTavern.build_cost_1[((int) (1) )] = ((int) (0) );
		testTavern.build_cost_2[((int) (1) )] = ((int) (0) );
		// build_duration also decides HasLevel: level 1 is accepted only while 1 is below
		// build_duration.length.
		testTavern.build_duration[((int) (1) )] = ((int) (60) );
		testTavern.resource_produced[((int) (1) )] = ((string) (@"gold") );
		testTavern.resource_production[((int) (1) )] = ((int) (0) );
		testTavern.resource_storage[((int) (1) )] = ((int) (120) );
		// An upgrade keeps level at 0 while construction runs, so capacity stays at the level-0
		// value of 60 until it finishes.
		res = this.controller.Build(((string) (@"WOSEL_WOSEL") ), ((int) (1) ), default(object));
		// Build passes CanBuild because FinishBuild cleared bIsBuilding. With zero costs Pay
		// spends nothing, and StartBuild sets targetLevel 1.
		this.assertTrue(res, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCapacity", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3115) )}));
		this.assertEquals(((object) (((int) (0) )) ), ((object) (building_data.level) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCapacity", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3116) )}));
		this.assertEquals(((object) (((int) (1) )) ), ((object) (building_data.bIsBuilding) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCapacity", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3117) )}));
		// CalculateMaxCapacity indexes resource_storage by level, not targetLevel, so the 120 of
		// level 1 is not counted while the upgrade runs.
		max_capacity = this.controller.CalculateMaxCapacity(((string) (@"gold") ));
		this.assertEquals(((object) (((int) (60) )) ), ((object) (max_capacity) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCapacity", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3121) )}));
		// UpdateTime takes an absolute clock value. The upgrade began at 60 and lasts 60, so it is
		// done at 120.
		this.controller.UpdateTime(((int) (120) ));
		// Complete copies targetLevel 1 into level. CalculateMaxCapacity reads the current level
		// on every call, so the new capacity applies at once.
		res = this.controller.FinishBuild(((string) (@"WOSEL_WOSEL") ));
		this.assertTrue(res, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCapacity", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3127) )}));
		this.assertEquals(((object) (((int) (1) )) ), ((object) (building_data.level) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCapacity", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3128) )}));
		this.assertEquals(((object) (((int) (0) )) ), ((object) (building_data.bIsBuilding) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCapacity", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3129) )}));
		max_capacity = this.controller.CalculateMaxCapacity(((string) (@"gold") ));
		// The one TAVERN is still counted once, now with resource_storage[1] = 120 in place of 60.
		this.assertEquals(((object) (((int) (120) )) ), ((object) (max_capacity) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCapacity", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (3133) )}));
	}
	/// <summary>
	/// Reflection setter keyed by the Haxe field-name hash. The case values must match the hashes
	/// for "resources" and "controller".
	/// </summary>
	public override   object __hx_setField(string field, int hash, object value, bool handleProperties){
		// Dispatches on the hash alone; field is used only when the call is passed on to the base.
		switch (hash){
			case 967890917:
			{
				// The cast throws InvalidCastException when value is some other type; null passes
				// and clears the field.
				this.resources = ((global::zaltanix.resources.ResourcesWarehouse) (value) );
				return value;
			}
			
			case 79599772:
			{
				// The tests above read the controller only through this.controller, so a value set
				// here replaces the instance every later call uses.
				this.controller = ((global::zaltanix.buildings.BuildingsController) (value) );
				return value;
			}
			
			default:
			{
				// Any other hash, including fields declared by TestCase, goes to the base setter
				// with its arguments unchanged.
				return base.__hx_setField(field, hash, value, handleProperties);
			}
		}
	}
	
	/// <summary>
	/// Test methods are exposed as closures by name hash, which lets the haxe.unit runner find
	/// them. A test left out here cannot be reached through reflection.
	/// </summary>
	public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties){
		// A test name yields a new Closure bound to this instance on each lookup, while the two
		// field hashes return the fields' current values.
		switch (hash){
			// Each test listed here also has a direct call under the same hash in
			// __hx_invokeField, so adding or renaming a test means changing both switches.
			case 918693804:
			{
				// The name and hash given to the Closure match this case, so the closure refers to
				// testCapacity.
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testCapacity", ((int) (918693804) ));
				return f;
			}
			case 1223201839:
			{
				haxe.lang.Function f1 = new haxe.lang.Closure(this, @"testProductionWithCorruptedBuilding", ((int) (1223201839) ));
				return f1;
			}
			
			case 1220318780:
			{

				haxe.lang.Function f = new haxe.lang.Closure(this, @"testProduceWhileCreating", ((int) (1220318780) ));
				return f;
			}
			
			case 1691867764:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testWorkerRequiredForBuild", ((int) (1691867764) ));
				return f;
			}
			
			case 852844020:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testWorkerRequiredForCreateFail", ((int) (852844020) ));
				return f;
			}
			
			case 25281782:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testWorkerRequiredForCreate", ((int) (25281782) ));
				return f;
			}
			
			case 39792272:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testCancelUpgrade", ((int) (39792272) ));
				return f;
			}
			
			case 440937027:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testInstantBuilding", ((int) (440937027) ));
				return f;
			}
			
			case 812487379:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testProductionPrecision", ((int) (812487379) ));
				return f;
			}
			
			case 208829913:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testCombinedProductionWhenFull", ((int) (208829913) ));
				return f;
			}
			
			case 1780260430:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testCombinedProductionFail", ((int) (1780260430) ));
				return f;
			}
			
			case 93802576:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testCombinedProduction", ((int) (93802576) ));
				return f;
			}
			
			case 1353952491:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testProduction", ((int) (1353952491) ));
				return f;
			}
			
			case 1987323563:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testTotalProduction", ((int) (1987323563) ));
				return f;
			}
			
			case 1431331523:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testRegularProduction", ((int) (1431331523) ));
				return f;
			}
			
			case 961477161:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testBoostedProduction", ((int) (961477161) ));
				return f;
			}
			
			case 536519274:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testUpgrade", ((int) (536519274) ));
				return f;
			}
			
			case 359419265:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testCheckUnfinished", ((int) (359419265) ));
				return f;
			}
			
			case 1432825000:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testCheckFinished", ((int) (1432825000) ));
				return f;
			}
			
			case 520007313:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testCreation", ((int) (520007313) ));
				return f;
			}
			
			case 602772958:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testUpgradeBuildingStillBuilding", ((int) (602772958) ));
				return f;
			}
			
			case 1943780094:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testUpgradeBuilding", ((int) (1943780094) ));
				return f;
			}
			
			case 489552605:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testCreateVarious", ((int) (489552605) ));
				return f;
			}
			
			case 1167896910:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testBuildingUpgradeLevel", ((int) (1167896910) ));
				return f;
			}
			
			case 1425793237:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testCreateBuildingWithTime", ((int) (1425793237) ));
				return f;
			}
			
			case 1914037174:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testCreateBuildingWithNoTime", ((int) (1914037174) ));
				return f;
			}
			
			case 334300826:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testCreateBuildingUsedId", ((int) (334300826) ));
				return f;
			}
			
			case 1953742032:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"testCreateBuildingInvalidId", ((int) (1953742032) ));
				return f;
			}
			
			// setup is looked up by hash in the same way as the tests.
			case 2049945213:
			{
				haxe.lang.Function f = new haxe.lang.Closure(this, @"setup", ((int) (2049945213) ));
				return f;
			}
			
			// These two cases return field values rather than closures, and use the same hashes as
			// the setter cases for the same fields.
			case 967890917:
			{
				return this.resources;
			}
			
			case 79599772:
			{
				return this.controller;
			}
			
			default:
			{
				// Hashes not handled here go to the base with throwErrors, isCheck and
				// handleProperties unchanged.
				return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
			}
		}
	}
	
	/// <summary>
	/// Calls each test by hash. The tests return nothing, so they break and fall through to return
	/// null. setup goes through the slow dynamic path.
	/// </summary>
	public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs){
		// Runs the method chosen by hash; dynargs is used only by the setup case and the base
		// fallback.
		switch (hash){
			case 2049945213:
			{
				// setup's result is returned as is, where the test cases return null.
				return ((object) (global::haxe.lang.Runtime.slowCallField(this, field, dynargs)) );
			}
			
			case 918693804:
			{
				this.testCapacity();
				break;
			}
			
			case 1223201839:
			{
				this.testProductionWithCorruptedBuilding();
				break;
			}
			
			case 1220318780:
			{
				this.testProduceWhileCreating();
				break;
			}
			
			
			case 1691867764:
			{
				this.testWorkerRequiredForBuild();
				break;
			}
			
			
			case 852844020:
			{
				this.testWorkerRequiredForCreateFail();
				break;
			}
			
			
			case 25281782:
			{
				this.testWorkerRequiredForCreate();
				break;
			}
			
			
			case 39792272:
			{
				this.testCancelUpgrade();
				break;
			}
			
			
			case 440937027:
			{
				this.testInstantBuilding();
				break;
			}
			
			
			case 812487379:
			{
				this.testProductionPrecision();
				break;
			}
			
			
			case 208829913:
			{
				this.testCombinedProductionWhenFull();
				break;
			}
			
			
			case 1780260430:
			{
				this.testCombinedProductionFail();
				break;
			}
			
			
			case 93802576:
			{
				this.testCombinedProduction();
				break;
			}
			
			
			case 1353952491:
			{
				this.testProduction();
				break;
			}
			
			
			case 1987323563:
			{
				this.testTotalProduction();
				break;
			}
			
			
			case 1431331523:
			{
				this.testRegularProduction();
				break;
			}
			
			
			case 961477161:
			{
				this.testBoostedProduction();
				break;
			}
			
			
			case 536519274:
			{
				this.testUpgrade();
				break;
			}
			
			
			case 359419265:
			{
				this.testCheckUnfinished();
				break;
			}
			
			
			case 1432825000:
			{
				this.testCheckFinished();
				break;
			}
			
			
			case 520007313:
			{
				this.testCreation();
				break;
			}
			
			
			case 602772958:
			{
				this.testUpgradeBuildingStillBuilding();
				break;
			}
			
			
			case 1943780094:
			{
				this.testUpgradeBuilding();
				break;
			}
			
			
			case 489552605:
			{
				this.testCreateVarious();
				break;
			}
			
			
			case 1167896910:
			{
				this.testBuildingUpgradeLevel();
				break;
			}
			
			
			case 1425793237:
			{
				this.testCreateBuildingWithTime();
				break;
			}
			
			
			case 1914037174:
			{
				this.testCreateBuildingWithNoTime();
				break;
			}
			
			
			case 334300826:
			{
				this.testCreateBuildingUsedId();
				break;
			}
			
			
			case 1953742032:
			{
				this.testCreateBuildingInvalidId();
				break;
			}
			
			
			default:
			{
				// Hashes not handled here, including methods TestCase declares, go to the base
				// invoker.
				return base.__hx_invokeField(field, hash, dynargs);
			}
		}
		return null;
	}
	
	/// <summary>
	/// Appends this class's two field names, then lets the base append its own, so the list holds
	/// this class's fields first.
	/// </summary>
	public override   void __hx_getFields(global::haxe.root.Array baseArr){
		// These names must match the hash cases for the same fields in the setter and getter
		// above.
		baseArr.push(((string) (@"resources") ));
		baseArr.push(((string) (@"controller") ));
		{
			base.__hx_getFields(baseArr);
		}
	}
}


}
