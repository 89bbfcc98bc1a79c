// The tests of the suite's dispatch tables that no file held and whose rules the game uses: a
// regular build holds a worker (ResourcesController.CheckBuilder asks IsWorkerAvailable), and a
// level-up can be cancelled (CallCancelLevelUp). WORKSHOP needs a BUILDERS_GUILD worker; setup
// builds the one guild.
namespace zaltanix.buildings.test
{
	public partial class UnitTests : haxe.unit.TestCase
	{
		/// <summary>
		/// The guild's worker is free until a create that requires it starts, busy while it runs,
		/// and free again when it is finished.
		/// </summary>
		public virtual void testWorkerRequiredForCreate()
		{
			resources.Set("wood", 100);
			assertTrue(controller.IsWorkerAvailable("BUILDERS_GUILD", false));
			assertTrue(controller.Create("WORKSHOP_1", "WORKSHOP", null));
			assertFalse(controller.IsWorkerAvailable("BUILDERS_GUILD", false));
			controller.UpdateTime(60);
			assertTrue(controller.FinishBuild("WORKSHOP_1"));
			assertTrue(controller.IsWorkerAvailable("BUILDERS_GUILD", false));
		}

		/// <summary>
		/// A second create while the only worker is busy is refused and charges nothing.
		/// </summary>
		public virtual void testWorkerRequiredForCreateFail()
		{
			resources.Set("wood", 200);
			assertTrue(controller.Create("WORKSHOP_1", "WORKSHOP", null));
			assertFalse(controller.Create("WORKSHOP_2", "WORKSHOP", null));
			assertEquals(100, resources.Get("wood"));
			assertEquals(null, controller.GetData("WORKSHOP_2"));
		}

		/// <summary>
		/// An upgrade needs the worker too: refused while another workshop is being built, accepted
		/// once that one is finished.
		/// </summary>
		public virtual void testWorkerRequiredForBuild()
		{
			resources.Set("wood", 1000);
			assertTrue(controller.Create("WORKSHOP_1", "WORKSHOP", null));
			controller.UpdateTime(60);
			assertTrue(controller.FinishBuild("WORKSHOP_1"));
			assertTrue(controller.Create("WORKSHOP_2", "WORKSHOP", null));
			assertFalse(controller.Build("WORKSHOP_1", 1, null));
			assertEquals(800, resources.Get("wood"));
			controller.UpdateTime(120);
			assertTrue(controller.FinishBuild("WORKSHOP_2"));
			assertTrue(controller.Build("WORKSHOP_1", 1, null));
			assertEquals(600, resources.Get("wood"));
		}

		/// <summary>
		/// Cancelling a running level-up keeps the level, gives the costs back and leaves nothing to
		/// finish; a building that is not upgrading has nothing to cancel.
		/// </summary>
		public virtual void testCancelUpgrade()
		{
			BuildingStaticModel @template = controller.GetTemplate("TAVERN");
			@template.build_duration[0] = 0;
			resources.Set("wood", 300);
			resources.Set("gold", 30);
			assertTrue(controller.Create("TEST_TAVERN", "TAVERN", null));
			assertFalse(controller.CancelLevelUp("TEST_TAVERN"));
			assertTrue(controller.Build("TEST_TAVERN", 1, null));
			assertEquals(0, resources.Get("wood"));
			assertTrue(controller.CancelLevelUp("TEST_TAVERN"));
			BuildingDynamicModel building = controller.GetData("TEST_TAVERN");
			assertEquals(0, building.level);
			assertEquals(0, building.bIsBuilding);
			assertEquals(200, resources.Get("wood"));
			assertEquals(20, resources.Get("gold"));
			controller.UpdateTime(60);
			assertFalse(controller.FinishBuild("TEST_TAVERN"));
			assertEquals(0, building.level);
		}
	}
}
