/*
 * Runs unit tests for the building controller. Before each test, setup loads resource and building
 * definitions from JSON files into a new ResourcesWarehouse and BuildingsController, links the
 * two, and creates a main building and a builders guild. Each test then edits the TAVERN template
 * in place: per-level build durations, count limits and two resource costs, with array index 0 for
 * the first level and 1 and 2 for upgrades. It sets wood and gold to known amounts, drives the
 * controller through Create, Build, UpdateTime and FinishBuild, and checks the boolean results,
 * the resource totals, the building level and the bIsBuilding flag. The last argument of every
 * assertion is a DynamicObject naming the test method and the class, passed as position
 * information for failure reports.
 */
namespace zaltanix.buildings.test {
	public partial class UnitTests : global::haxe.unit.TestCase {
		/// <summary>
		/// Constructor that hands EMPTY to the base and runs no initializer of its own, so
		/// controller and resources stay null until setup assigns them.
		/// </summary>
		public UnitTests(global::haxe.lang.EmptyObject empty) : base(global::haxe.lang.EmptyObject.EMPTY) {
		}
		
		/// <summary>
		/// Normal constructor: the base receives EMPTY, and the static initializer below then runs
		/// the TestCase initialization on this instance.
		/// </summary>
		public UnitTests() : base(global::haxe.lang.EmptyObject.EMPTY) {
			global::zaltanix.buildings.test.UnitTests.__hx_ctor_zaltanix_buildings_test_UnitTests(this);
		}
		
		/// <summary>
		/// Static initializer used by the parameterless constructor. It only runs TestCase's
		/// initializer because this class has no state of its own beyond the two fields that setup
		/// fills.
		/// </summary>
		public static   void __hx_ctor_zaltanix_buildings_test_UnitTests(global::zaltanix.buildings.test.UnitTests __hx_this) {
			global::haxe.unit.TestCase.__hx_ctor_haxe_unit_TestCase(__hx_this);
		}
		
		/// <summary>
		/// Controller under test. Setup replaces it, so each test starts from the templates in
		/// buildings.json rather than from templates edited by an earlier test.
		/// </summary>
		public global::zaltanix.buildings.BuildingsController controller;
		
		/// <summary>
		/// Warehouse whose wood and gold totals the tests set and read. Setup gives this same
		/// instance to the controller, so anything Create or Build spends shows up in Get.
		/// </summary>
		public global::zaltanix.resources.ResourcesWarehouse resources;
		
		/// <summary>
		/// Runs before each test. The order matters: both objects must be initialized from their
		/// JSON before any other call, and controller.resources must be linked before the first
		/// Create, because creation spends from it.
		/// </summary>
		public override   void setup() {
			// Paths are relative to the working directory. The tests need it to contain the
			// zaltanix/buildings/test folder.
			string data = global::sys.io.File.getContent("zaltanix/buildings/test/resources.json");
			// buildings.json supplies the controller's templates and resources.json supplies the
			// warehouse's resources. Both files must be readable, or setup stops before any test
			// body runs.
			string data1 = global::sys.io.File.getContent("zaltanix/buildings/test/buildings.json");
			this.resources = new global::zaltanix.resources.ResourcesWarehouse();
			this.controller = new global::zaltanix.buildings.BuildingsController();
			this.resources.Init(data);
			this.controller.Init(data1);
			// Sets the controller clock to 0 before any template edit or creation takes place.
			this.controller.UpdateTime(((int) (0) ));
			// Links the controller to the warehouse. Without this link, the Create calls below
			// would have no resources to spend.
			this.controller.resources = this.resources;
			// The tests edit the object that GetTemplate returns and expect later Create and Build
			// calls to honor those edits.
			global::zaltanix.buildings.BuildingStaticModel recursos_basicos = this.controller.GetTemplate("MAIN_BUILDING");
			// A level-0 duration of 0 lets the main building be created without waiting for the
			// clock.
			recursos_basicos.build_duration[((int) (0) )] = ((int) (0) );
			// Resets the clock to 0 after the edit, so the main building is created at time 0.
			this.controller.UpdateTime(((int) (0) ));
			// Stores the main building template's id on the controller before the main building
			// itself is created.
			this.controller.main_building_id = recursos_basicos.id;
			// Fills the warehouse with exactly the main building's level-0 cost in each of its two
			// resources, taking the resource names and amounts from the template rather than
			// hard-coding them.
			this.resources.Set(((string) (recursos_basicos.build_resource_1[((int) (0) )]) ), ((int) (recursos_basicos.build_cost_1[((int) (0) )]) ));
			this.resources.Set(((string) (recursos_basicos.build_resource_2[((int) (0) )]) ), ((int) (recursos_basicos.build_cost_2[((int) (0) )]) ));
			// Create takes the instance key first and the template id second; GetData on the next
			// line looks the building up by that same key, "MAIN_BUILDING". The result of Create
			// is not checked here.
			this.controller.Create("MAIN_BUILDING", recursos_basicos.id, default(string));
			// The returned data is discarded; setup asserts nothing.
			this.controller.GetData("MAIN_BUILDING");
			// The builders guild is created the same way, but no resources are set for it and its
			// result is not checked, so setup carries on whatever Create returns.
			recursos_basicos = this.controller.GetTemplate("BUILDERS_GUILD");
			this.controller.Create("BUILDERS_GUILD", recursos_basicos.id, default(string));
		}
		
		
		/// <summary>
		/// Expects Create to refuse the instance key "01" and to spend nothing, even though the
		/// available resources cover the cost.
		/// </summary>
		public virtual   void testCreateBuildingInvalidId() {
			global::zaltanix.buildings.BuildingStaticModel tavern_id_invalido = default(global::zaltanix.buildings.BuildingStaticModel);
			bool building_create_response = default(bool);
			tavern_id_invalido = this.controller.GetTemplate("TAVERN");
			// The same tavern setup recurs across the tests: no build time, at most 1 per main
			// building level, and a cost of 100 wood and 10 gold.
			tavern_id_invalido.build_duration[((int) (0) )] = ((int) (0) );
			tavern_id_invalido.max_per_main_building_level[((int) (0) )] = ((int) (1) );
			tavern_id_invalido.build_resource_1[((int) (0) )] = "wood";
			tavern_id_invalido.build_cost_1[((int) (0) )] = ((int) (100) );
			tavern_id_invalido.build_resource_2[((int) (0) )] = "gold";
			tavern_id_invalido.build_cost_2[((int) (0) )] = ((int) (10) );
			// 150 wood and 15 gold exceed the cost of 100 and 10, so a refusal here cannot come
			// from a lack of resources.
			this.resources.Set("wood", ((int) (150) ));
			this.resources.Set("gold", ((int) (15) ));
			this.controller.UpdateTime(((int) (0) ));
			// Uses the same argument order as setup: "01" is the new building's key and "TAVERN"
			// is the template.
			building_create_response = this.controller.Create("01", "TAVERN", default(string));
			// The lookup result is unused; only Create's return value and the resource totals are
			// asserted.
			this.controller.GetData("01");
			this.assertFalse(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingInvalidId", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (73) )}));
			// The totals stay at 150 and 15, so a refused Create must not deduct anything.
			this.assertEquals(((object) (((int) (150) )) ), ((object) (this.resources.Get("wood")) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingInvalidId", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (74) )}));
			this.assertEquals(((object) (((int) (15) )) ), ((object) (this.resources.Get("gold")) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingInvalidId", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (75) )}));
		}
		
		
		/// <summary>
		/// Checks that a key can be used only once: the first Create succeeds and pays, and a
		/// second Create with the same key is refused without charging again.
		/// </summary>
		public virtual   void testCreateBuildingUsedId() {
			global::zaltanix.buildings.BuildingStaticModel tavern_id_usado = default(global::zaltanix.buildings.BuildingStaticModel);
			bool building_create_response = default(bool);
			tavern_id_usado = this.controller.GetTemplate("TAVERN");
			tavern_id_usado.build_duration[((int) (0) )] = ((int) (0) );
			tavern_id_usado.max_per_main_building_level[((int) (0) )] = ((int) (1) );
			tavern_id_usado.build_resource_1[((int) (0) )] = "wood";
			tavern_id_usado.build_cost_1[((int) (0) )] = ((int) (100) );
			tavern_id_usado.build_resource_2[((int) (0) )] = "gold";
			tavern_id_usado.build_cost_2[((int) (0) )] = ((int) (10) );
			// Starting from 250 wood and 25 gold, one paid creation leaves 250 − 100 = 150 and 25
			// − 10 = 15, which the first group of assertions expects.
			this.resources.Set("wood", ((int) (250) ));
			this.resources.Set("gold", ((int) (25) ));
			this.controller.UpdateTime(((int) (0) ));
			building_create_response = this.controller.Create("building_01", "TAVERN", default(string));
			this.controller.GetData("building_01");
			this.assertTrue(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingUsedId", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (105) )}));
			this.assertEquals(((object) (((int) (150) )) ), ((object) (this.resources.Get("wood")) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingUsedId", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (106) )}));
			this.assertEquals(((object) (((int) (15) )) ), ((object) (this.resources.Get("gold")) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingUsedId", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (107) )}));
			// Same key and template again. The controller still has 150 wood and 15 gold, enough
			// for another tavern, so the refusal follows from the key already being in use.
			building_create_response = this.controller.Create("building_01", "TAVERN", default(string));
			this.assertFalse(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingUsedId", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (111) )}));
			// The totals remain 150 and 15, showing that the refused call spent nothing.
			this.assertEquals(((object) (((int) (150) )) ), ((object) (this.resources.Get("wood")) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingUsedId", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (112) )}));
			this.assertEquals(((object) (((int) (15) )) ), ((object) (this.resources.Get("gold")) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingUsedId", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (113) )}));
		}
		
		
		/// <summary>
		/// With a build duration of 0, the tavern should be finished immediately after Create, with
		/// bIsBuilding at 0 and its cost already deducted.
		/// </summary>
		public virtual   void testCreateBuildingWithNoTime() {
			global::zaltanix.buildings.BuildingStaticModel tavern_id_sem_tempo = default(global::zaltanix.buildings.BuildingStaticModel);
			bool building_create_response = default(bool);
			global::zaltanix.buildings.BuildingDynamicModel tavern_sem_tempo = default(global::zaltanix.buildings.BuildingDynamicModel);
			tavern_id_sem_tempo = this.controller.GetTemplate("TAVERN");
			tavern_id_sem_tempo.build_duration[((int) (0) )] = ((int) (0) );
			tavern_id_sem_tempo.max_per_main_building_level[((int) (0) )] = ((int) (1) );
			tavern_id_sem_tempo.build_resource_1[((int) (0) )] = "wood";
			tavern_id_sem_tempo.build_cost_1[((int) (0) )] = ((int) (100) );
			tavern_id_sem_tempo.build_resource_2[((int) (0) )] = "gold";
			tavern_id_sem_tempo.build_cost_2[((int) (0) )] = ((int) (10) );
			// The costs leave 150 − 100 = 50 wood and 15 − 10 = 5 gold, the values asserted below.
			this.resources.Set("wood", ((int) (150) ));
			this.resources.Set("gold", ((int) (15) ));
			this.controller.UpdateTime(((int) (0) ));
			building_create_response = this.controller.Create("building_01", "TAVERN", default(string));
			// GetData returns the building's dynamic state; bIsBuilding is compared as an integer,
			// where 0 means no construction is in progress.
			tavern_sem_tempo = this.controller.GetData("building_01");
			this.assertTrue(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (147) )}));
			this.assertEquals(((object) (((int) (0) )) ), ((object) (tavern_sem_tempo.bIsBuilding) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (148) )}));
			this.assertEquals(((object) (((int) (50) )) ), ((object) (this.resources.Get("wood")) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (149) )}));
			this.assertEquals(((object) (((int) (5) )) ), ((object) (this.resources.Get("gold")) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (150) )}));
		}
		
		
		/// <summary>
		/// Follows a 60-unit build through its clock readings: at 0 nothing can finish; at 30, 30
		/// units remain; at 60 FinishBuild succeeds; at 90 there is nothing left to finish.
		/// </summary>
		public virtual   void testCreateBuildingWithTime() {
			global::zaltanix.buildings.BuildingStaticModel tavern_id_com_tempo = default(global::zaltanix.buildings.BuildingStaticModel);
			bool building_create_response = default(bool);
			bool is_building = default(bool);
			global::zaltanix.buildings.BuildingDynamicModel tavern = default(global::zaltanix.buildings.BuildingDynamicModel);
			tavern_id_com_tempo = this.controller.GetTemplate("TAVERN");
			// A level-0 duration of 60 is the only difference from the no-time test, and it makes
			// Create start a timed build instead of finishing at once.
			tavern_id_com_tempo.build_duration[((int) (0) )] = ((int) (60) );
			tavern_id_com_tempo.max_per_main_building_level[((int) (0) )] = ((int) (1) );
			tavern_id_com_tempo.build_resource_1[((int) (0) )] = "wood";
			tavern_id_com_tempo.build_cost_1[((int) (0) )] = ((int) (100) );
			tavern_id_com_tempo.build_resource_2[((int) (0) )] = "gold";
			tavern_id_com_tempo.build_cost_2[((int) (0) )] = ((int) (10) );
			this.resources.Set("wood", ((int) (150) ));
			this.resources.Set("gold", ((int) (15) ));
			this.controller.UpdateTime(((int) (0) ));
			building_create_response = this.controller.Create("building_01", "TAVERN", default(string));
			// This object is read again after each later FinishBuild call. The assertions expect
			// it to show the controller's current state without being fetched again.
			tavern = this.controller.GetData("building_01");
			is_building = ( tavern.bIsBuilding == 1 );
			this.assertTrue(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (181) )}));
			this.assertTrue(is_building, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (182) )}));
			// The cost is paid when construction starts, not when it finishes: 150 − 100 = 50 wood
			// and 15 − 10 = 5 gold.
			this.assertEquals(((object) (((int) (50) )) ), ((object) (this.resources.Get("wood")) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (183) )}));
			this.assertEquals(((object) (((int) (5) )) ), ((object) (this.resources.Get("gold")) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (184) )}));
			// At time 0 the full duration of 60 remains.
			this.assertEquals(((object) (((int) (60) )) ), ((object) (this.controller.CalculateBuildRemainingTime("building_01", ((int) (0) )))) , new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (185) )}));
			// Finishing before time is up must fail and leave the building under construction.
			building_create_response = this.controller.FinishBuild("building_01");
			is_building = ( tavern.bIsBuilding == 1 );
			this.assertFalse(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (190) )}));
			this.assertTrue(is_building, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (191) )}));
			this.assertEquals(((object) (((int) (60) )) ), ((object) (this.controller.CalculateBuildRemainingTime("building_01", ((int) (0) )))) , new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (192) )}));
			// Moves the clock to 30. Since the build started at 0, the expected remaining time is
			// 60 − 30 = 30, and finishing still fails.
			this.controller.UpdateTime(((int) (30) ));
			building_create_response = this.controller.FinishBuild("building_01");
			is_building = ( tavern.bIsBuilding == 1 );
			this.assertFalse(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (198) )}));
			this.assertTrue(is_building, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (199) )}));
			this.assertEquals(((object) (((int) (30) )) ), ((object) (this.controller.CalculateBuildRemainingTime("building_01", ((int) (0) )))) , new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (200) )}));
			// At a clock reading of 60 the 60-unit build is complete, so FinishBuild succeeds,
			// bIsBuilding becomes 0 and the remaining time reads 0.
			this.controller.UpdateTime(((int) (60) ));
			building_create_response = this.controller.FinishBuild("building_01");
			is_building = ( tavern.bIsBuilding == 1 );
			this.assertTrue(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (206) )}));
			this.assertFalse(is_building, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (207) )}));
			this.assertEquals(((object) (((int) (0) )) ), ((object) (this.controller.CalculateBuildRemainingTime("building_01", ((int) (0) )))) , new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (208) )}));
			// A second FinishBuild at 90 returns false because nothing is under construction, and
			// the remaining time stays 0 instead of going negative.
			this.controller.UpdateTime(((int) (90) ));
			building_create_response = this.controller.FinishBuild("building_01");
			is_building = ( tavern.bIsBuilding == 1 );
			this.assertFalse(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (214) )}));
			this.assertFalse(is_building, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (215) )}));
			this.assertEquals(((object) (((int) (0) )) ), ((object) (this.controller.CalculateBuildRemainingTime("building_01", ((int) (0) )))) , new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (216) )}));
		}
		
		
		/// <summary>
		/// Goes from creation to level 1: the tavern has level −1 while its first build runs, level
		/// 0 after finishing, and level 1 after an upgrade that costs and lasts the same as the
		/// first build.
		/// </summary>
		public virtual   void testBuildingUpgradeLevel() {
			global::zaltanix.buildings.BuildingStaticModel upgrade_building = default(global::zaltanix.buildings.BuildingStaticModel);
			global::zaltanix.buildings.BuildingDynamicModel tavern = default(global::zaltanix.buildings.BuildingDynamicModel);
			upgrade_building = this.controller.GetTemplate("TAVERN");
			upgrade_building.build_duration[((int) (0) )] = ((int) (60) );
			upgrade_building.max_per_main_building_level[((int) (0) )] = ((int) (1) );
			upgrade_building.build_resource_1[((int) (0) )] = "wood";
			upgrade_building.build_cost_1[((int) (0) )] = ((int) (100) );
			upgrade_building.build_resource_2[((int) (0) )] = "gold";
			upgrade_building.build_cost_2[((int) (0) )] = ((int) (10) );
			// Index 1 holds the upgrade to level 1: 60 units of time, 100 wood and 10 gold.
			upgrade_building.build_duration[((int) (1) )] = ((int) (60) );
			upgrade_building.max_per_main_building_level[((int) (1) )] = ((int) (1) );
			upgrade_building.build_resource_1[((int) (1) )] = "wood";
			upgrade_building.build_cost_1[((int) (1) )] = ((int) (100) );
			upgrade_building.build_resource_2[((int) (1) )] = "gold";
			upgrade_building.build_cost_2[((int) (1) )] = ((int) (10) );
			// 200 wood and 20 gold pay for exactly two steps of 100 and 10, so both totals should
			// reach 0. This test does not call UpdateTime(0); it relies on the clock that setup
			// left at 0.
			this.resources.Set("wood", ((int) (200) ));
			this.resources.Set("gold", ((int) (20) ));
			// "TEST_TAVERN" is accepted as a key here, unlike "01" in the invalid-id test.
			bool building_create_response = this.controller.Create("TEST_TAVERN", "TAVERN", default(string));
			tavern = this.controller.GetData("TEST_TAVERN");
			this.assertTrue(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (254) )}));
			this.assertEquals(((object) (((int) (100) )) ), ((object) (this.resources.Get("wood")) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (255) )}));
			this.assertEquals(((object) (((int) (10) )) ), ((object) (this.resources.Get("gold")) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (256) )}));
			// While the first build runs, the level is −1; it becomes 0 only when FinishBuild
			// completes.
			this.assertEquals(((object) (((int) (-1) )) ), ((object) (tavern.level) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (257) )}));
			this.assertTrue(( tavern.bIsBuilding == 1 ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (258) )}));
			// The build started at 0 and lasts 60, so a clock reading of 60 is enough to finish
			// it. The totals stay at 100 and 10 because finishing costs nothing.
			this.controller.UpdateTime(((int) (60) ));
			building_create_response = this.controller.FinishBuild("TEST_TAVERN");
			this.assertTrue(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (264) )}));
			this.assertEquals(((object) (((int) (100) )) ), ((object) (this.resources.Get("wood")) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (265) )}));
			this.assertEquals(((object) (((int) (10) )) ), ((object) (this.resources.Get("gold")) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (266) )}));
			this.assertEquals(((object) (((int) (0) )) ), ((object) (tavern.level) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (267) )}));
			this.assertFalse(( tavern.bIsBuilding == 1 ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (268) )}));
			// Build takes the target level, here 1. It charges the index-1 cost, 100 − 100 = 0
			// wood and 10 − 10 = 0 gold, and starts the upgrade while the level stays at 0.
			building_create_response = this.controller.Build("TEST_TAVERN", ((int) (1) ), default(string));
			this.assertTrue(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (272) )}));
			this.assertEquals(((object) (((int) (0) )) ), ((object) (this.resources.Get("wood")) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (273) )}));
			this.assertEquals(((object) (((int) (0) )) ), ((object) (this.resources.Get("gold")) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (274) )}));
			this.assertEquals(((object) (((int) (0) )) ), ((object) (tavern.level) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (275) )}));
			this.assertTrue(( tavern.bIsBuilding == 1 ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (276) )}));
			// The upgrade started at 60 with a duration of 60, so the clock must reach 120 before
			// FinishBuild raises the level to 1.
			this.controller.UpdateTime(((int) (120) ));
			building_create_response = this.controller.FinishBuild("TEST_TAVERN");
			this.assertTrue(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (282) )}));
			this.assertEquals(((object) (((int) (0) )) ), ((object) (this.resources.Get("wood")) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (283) )}));
			this.assertEquals(((object) (((int) (0) )) ), ((object) (this.resources.Get("gold")) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (284) )}));
			this.assertEquals(((object) (((int) (1) )) ), ((object) (tavern.level) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (285) )}));
			this.assertFalse(( tavern.bIsBuilding == 1 ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (286) )}));
		}
		
		
		/// <summary>
		/// Checks the per-level count limit: with max_per_main_building_level[0] set to 2, two
		/// taverns can be created and finished, and a third is refused.
		/// </summary>
		public virtual   void testCreateVarious() {
			global::zaltanix.buildings.BuildingStaticModel TAVERN = default(global::zaltanix.buildings.BuildingStaticModel);
			// Despite its name, this variable holds each call's success flag, and true is expected
			// until the last Create.
			bool problem = default(bool);
			TAVERN = this.controller.GetTemplate("TAVERN");
			TAVERN.build_duration[((int) (0) )] = ((int) (10) );
			TAVERN.max_per_main_building_level[((int) (0) )] = ((int) (2) );
			TAVERN.build_resource_1[((int) (0) )] = "wood";
			TAVERN.build_cost_1[((int) (0) )] = ((int) (100) );
			TAVERN.build_resource_2[((int) (0) )] = "gold";
			TAVERN.build_cost_2[((int) (0) )] = ((int) (10) );
			// 300 wood and 30 gold cover three taverns at 100 and 10 each, so the third refusal is
			// not caused by a lack of resources.
			this.resources.Set("wood", ((int) (300) ));
			this.resources.Set("gold", ((int) (30) ));
			this.controller.UpdateTime(((int) (0) ));
			problem = this.controller.Create("building_01", "TAVERN", default(string));
			this.assertTrue(problem, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateVarious", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (313) )}));
			// The first tavern started at 0 with a duration of 10, so it can finish at 10.
			this.controller.UpdateTime(((int) (10) ));
			problem = this.controller.FinishBuild("building_01");
			this.assertTrue(problem, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateVarious", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (318) )}));
			// The second tavern is created at time 10 and finishes at 20.
			problem = this.controller.Create("building_02", "TAVERN", default(string));
			this.assertTrue(problem, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateVarious", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (322) )}));
			this.controller.UpdateTime(((int) (20) ));
			problem = this.controller.FinishBuild("building_02");
			this.assertTrue(problem, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateVarious", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (327) )}));
			// After two taverns, 100 wood and 10 gold remain, enough for a third. The expected
			// false therefore matches the limit of 2.
			problem = this.controller.Create("building_03", "TAVERN", default(string));
			this.assertFalse(problem, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateVarious", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (331) )}));
		}
		
		
		/// <summary>
		/// Upgrades a tavern that was created instantly. The level-1 upgrade takes 10 units and
		/// costs 200 wood and 20 gold, and an attempt to reach level 2 is expected to be refused.
		/// </summary>
		public virtual   void testUpgradeBuilding() {
			global::zaltanix.buildings.BuildingStaticModel TAVERN = default(global::zaltanix.buildings.BuildingStaticModel);
			bool building_create_response = default(bool);
			global::zaltanix.buildings.BuildingDynamicModel tavern = default(global::zaltanix.buildings.BuildingDynamicModel);
			TAVERN = this.controller.GetTemplate("TAVERN");
			// Index 0 has a duration of 0, so creation finishes immediately; index 1 has a
			// duration of 10, so the upgrade has to wait.
			TAVERN.build_duration[((int) (0) )] = ((int) (0) );
			TAVERN.build_duration[((int) (1) )] = ((int) (10) );
			TAVERN.max_per_main_building_level[((int) (0) )] = ((int) (1) );
			TAVERN.max_per_main_building_level[((int) (1) )] = ((int) (2) );
			TAVERN.build_resource_1[((int) (0) )] = "wood";
			TAVERN.build_cost_1[((int) (0) )] = ((int) (100) );
			TAVERN.build_resource_2[((int) (0) )] = "gold";
			TAVERN.build_cost_2[((int) (0) )] = ((int) (10) );
			TAVERN.build_resource_1[((int) (1) )] = "wood";
			TAVERN.build_cost_1[((int) (1) )] = ((int) (200) );
			TAVERN.build_resource_2[((int) (1) )] = "gold";
			TAVERN.build_cost_2[((int) (1) )] = ((int) (20) );
			// 1000 wood and 100 gold are far more than the 100 + 200 wood and 10 + 20 gold spent
			// here, so resources are not what limits this test.
			this.resources.Set("wood", ((int) (1000) ));
			this.resources.Set("gold", ((int) (100) ));
			this.controller.UpdateTime(((int) (0) ));
			building_create_response = this.controller.Create("building_01", "TAVERN", default(string));
			tavern = this.controller.GetData("building_01");
			this.assertTrue(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (366) )}));
			// An instant build leaves bIsBuilding at 0 and the level at 0 straight after Create.
			this.assertEquals(((object) (((int) (0) )) ), ((object) (tavern.bIsBuilding) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (367) )}));
			this.assertEquals(((object) (((int) (0) )) ), ((object) (tavern.level) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (368) )}));
			// Starting the level-1 upgrade sets bIsBuilding to 1 but keeps the level at 0 until
			// the upgrade is finished.
			building_create_response = this.controller.Build("building_01", ((int) (1) ), default(string));
			this.assertTrue(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (372) )}));
			this.assertEquals(((object) (((int) (1) )) ), ((object) (tavern.bIsBuilding) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (373) )}));
			this.assertEquals(((object) (((int) (0) )) ), ((object) (tavern.level) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (374) )}));
			// The upgrade started at 0 with a duration of 10, so a clock reading of 10 lets
			// FinishBuild move the level to 1.
			this.controller.UpdateTime(((int) (10) ));
			building_create_response = this.controller.FinishBuild("building_01");
			this.assertTrue(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (380) )}));
			this.assertEquals(((object) (((int) (0) )) ), ((object) (tavern.bIsBuilding) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (381) )}));
			this.assertEquals(((object) (((int) (1) )) ), ((object) (tavern.level) ), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (382) )}));
			// This test sets no index-2 template entries and expects the request for level 2 to be
			// refused.
			building_create_response = this.controller.Build("building_01", ((int) (2) ), default(string));
			this.assertFalse(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (386) )}));
		}
		
		
		/// <summary>
		/// Checks that a building with an upgrade in progress cannot start the same upgrade again.
		/// </summary>
		public virtual   void testUpgradeBuildingStillBuilding() {
			global::zaltanix.buildings.BuildingStaticModel TAVERN = default(global::zaltanix.buildings.BuildingStaticModel);
			bool building_create_response = default(bool);
			TAVERN = this.controller.GetTemplate("TAVERN");
			// Durations 0, 0 and 10 make creation and the level-1 upgrade finish at once, while
			// the level-2 upgrade keeps running because the clock never advances.
			TAVERN.build_duration[((int) (0) )] = ((int) (0) );
			TAVERN.build_duration[((int) (1) )] = ((int) (0) );
			TAVERN.build_duration[((int) (2) )] = ((int) (10) );
			TAVERN.max_per_main_building_level[((int) (0) )] = ((int) (1) );
			TAVERN.max_per_main_building_level[((int) (1) )] = ((int) (2) );
			TAVERN.max_per_main_building_level[((int) (2) )] = ((int) (2) );
			TAVERN.build_resource_1[((int) (0) )] = "wood";
			TAVERN.build_cost_1[((int) (0) )] = ((int) (100) );
			TAVERN.build_resource_2[((int) (0) )] = "gold";
			TAVERN.build_cost_2[((int) (0) )] = ((int) (10) );
			TAVERN.build_resource_1[((int) (1) )] = "wood";
			TAVERN.build_cost_1[((int) (1) )] = ((int) (200) );
			TAVERN.build_resource_2[((int) (1) )] = "gold";
			TAVERN.build_cost_2[((int) (1) )] = ((int) (20) );
			TAVERN.build_resource_1[((int) (2) )] = "wood";
			TAVERN.build_cost_1[((int) (2) )] = ((int) (200) );
			TAVERN.build_resource_2[((int) (2) )] = "gold";
			TAVERN.build_cost_2[((int) (2) )] = ((int) (20) );
			// The three paid steps leave 1000 − 100 − 200 − 200 = 500 wood and 100 − 10 − 20 − 20
			// = 50 gold, which is still enough for another step.
			this.resources.Set("wood", ((int) (1000) ));
			this.resources.Set("gold", ((int) (100) ));
			this.controller.UpdateTime(((int) (0) ));
			building_create_response = this.controller.Create("building_01", "TAVERN", default(string));
			this.assertTrue(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuildingStillBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (424) )}));
			// The level-1 upgrade takes no time, so it completes as part of this call and the next
			// Build can go ahead without FinishBuild.
			building_create_response = this.controller.Build("building_01", ((int) (1) ), default(string));
			this.assertTrue(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuildingStillBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (426) )}));
			// This call starts the 10-unit upgrade to level 2, leaving the building under
			// construction at time 0.
			building_create_response = this.controller.Build("building_01", ((int) (2) ), default(string));
			this.assertTrue(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuildingStillBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (428) )}));
			// Repeating the level-2 request while that build is still running is expected to fail.
			// The remaining 500 wood and 50 gold show that the refusal does not come from cost.
			building_create_response = this.controller.Build("building_01", ((int) (2) ), default(string));
			this.assertFalse(building_create_response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuildingStillBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (430) )}));
		}
	}
}
