/*
 * Integration test for room placement rules in a base camp. On Start it resolves the controllers
 * from the scene's Zenject container, creates and shows a camp, and makes five room templates. It
 * then runs each placement case on a fresh camp 12 wide and 6 high with ground_level 3, calling
 * Fail whenever a result differs from what the case expects, and calls Pass at the end. Every case
 * goes through BuildRoom, which makes a room model from a template and places it only when
 * CanBeBuilt allows. The BaseCamp field and the templates also serve BuildRoomFromUI, which the UI
 * controllers call.
 */
using UnityEngine;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Sectors;

namespace Zaltanix.Zombies.Test
{
	[IntegrationTest.DynamicTest("TestBuild")]
	public class TestBuild : MonoBehaviour
	{
		[Zenject.Inject]
		[HideInInspector]
		public BaseCampController BaseCampController;
		[Zenject.Inject]
		[HideInInspector]
		public RoomController RoomController;
		[Zenject.Inject]
		[HideInInspector]
		public SectorController SectorController;
		[Zenject.Inject]
		private RoomModel.Factory _roomFactory;

		[HideInInspector]
		public BaseCamp BaseCamp;
		RoomStaticModel RoomJunkyardTemplate;
		RoomStaticModel RoomStairsTemplate;
		RoomStaticModel RoomWarehouseTemplate;
		RoomStaticModel RoomFakeWarehouseTemplate;
		RoomStaticModel RoomOrchardTemplate;

		/// <summary>
		/// Controllers are resolved by hand from the SceneContext container, replacing any injected
		/// values, while _roomFactory keeps what injection gave it.
		/// </summary>
		void Start ()
		{
			Zenject.SceneContext sceneContext = GameObject.FindObjectOfType<Zenject.SceneContext>();
			Zenject.DiContainer container = sceneContext.Container;
			
			BaseCampController = container.Resolve<BaseCampController>();
			RoomController = container.Resolve<RoomController>();

			

            BaseCamp = CreateBaseCamp();
            ShowBaseCamp();

            // The templates must exist before DoTest runs, because every case and BuildRoomFromUI
            // read these fields.
            RoomJunkyardTemplate = RoomController.CreateRoomTemplate("junkyard", "junkyard", 2, 1);
            RoomStairsTemplate = RoomController.CreateRoomTemplate("stairs", "stairs", 1, 2);
            RoomWarehouseTemplate = RoomController.CreateRoomTemplate("warehouse", "warehouse", 2, 1);
            RoomFakeWarehouseTemplate = RoomController.CreateRoomTemplate("fakeWarehouse", "fakeWarehouse", 2, 1);
            RoomOrchardTemplate = RoomController.CreateRoomTemplate("orchard", "orchard", 1, 1);

			DoTest();
		}

		/// <summary>
		/// Lets TestBuildBaseCampTask swap in the camp that BuildRoomFromUI and ShowBaseCamp work
		/// on.
		/// </summary>
		public void InitializeBaseCamp(BaseCamp baseCamp)
		{
			BaseCamp = baseCamp;
		}

		/// <summary>
		/// Each case creates its own camp, so the result of one case does not depend on rooms
		/// placed by another.
		/// </summary>
		void DoTest ()
		{
			TestBuildRoomInsideGrid();
			TestBuildRoomOutsideGrid();
			TestBuildFloatingRoom();
			TestBuildStairs();
			TestBuildRoomInsideAnotherRoom();
			TestBuildStairsNextToRoom();
			TestBuildUndergroundStairs();
            TestBuildUpperRoomWithoutConnection();
            TestBuildUpperRoomWithConnection();
            TestBuildRoomWithFloatingSector();
            TestBuildUndergroundRoomWithoutConnection();
            TestBuildUndergroundRoomWithConnection();
            TestBuildOrchardBelowRoom();
            TestBuildOrchardUnderground();
		
			IntegrationTest.Pass();
		}

		/// <summary>
		/// Expects success for a junkyard at x 0, y 3, the row equal to the test camp's
		/// ground_level.
		/// </summary>
		void TestBuildRoomInsideGrid()
		{
			BaseCamp baseCamp = CreateBaseCamp();

			if (BuildRoom(baseCamp, RoomJunkyardTemplate, 0, 3) == false)
			{
				IntegrationTest.Fail("TestBuildRoomInsideGrid Failed");
			}
		}

		/// <summary>
		/// Expects rejection for a junkyard whose x equals baseCamp.Width.
		/// </summary>
		void TestBuildRoomOutsideGrid()
		{
			BaseCamp baseCamp = CreateBaseCamp();
			
			if (BuildRoom(baseCamp, RoomJunkyardTemplate, baseCamp.Width, 3))
			{
				IntegrationTest.Fail("TestBuildRoomOutsideGrid Failed");
			}
		}

		/// <summary>
		/// y 4 is one row above ground_level 3 with nothing built, and the placement must be
		/// rejected.
		/// </summary>
		void TestBuildFloatingRoom()
		{
			BaseCamp baseCamp = CreateBaseCamp();
			
			if (BuildRoom(baseCamp, RoomJunkyardTemplate, 0, 4))
			{
				IntegrationTest.Fail("TestBuildRoomFloatingRoom Failed");
			}
		}

		/// <summary>
		/// A stairs room alone on the ground row must be rejected, though a junkyard at the same
		/// spot succeeds.
		/// </summary>
		void TestBuildStairs()
		{
			BaseCamp baseCamp = CreateBaseCamp();
			
			if (BuildRoom(baseCamp, RoomStairsTemplate, 0, 3))
			{
				IntegrationTest.Fail("TestBuildStairs Failed");
			}
		}

		/// <summary>
		/// After a junkyard at (3,3), another junkyard at x 3, 2 or 4 on the same row must fail,
		/// which covers the same cell and overlaps from the left and the right.
		/// </summary>
		void TestBuildRoomInsideAnotherRoom()
		{
			BaseCamp baseCamp = CreateBaseCamp();

			BuildRoom(baseCamp, RoomJunkyardTemplate, 3, 3);

			if (BuildRoom(baseCamp, RoomJunkyardTemplate, 3, 3))
			{
				IntegrationTest.Fail("TestBuildRoomInsideAnotherRoom Failed");
			}

			if (BuildRoom(baseCamp, RoomJunkyardTemplate, 2, 3))
			{
				IntegrationTest.Fail("TestBuildRoomInsideAnotherRoom Failed");
			}

			if (BuildRoom(baseCamp, RoomJunkyardTemplate, 4, 3))
			{
				IntegrationTest.Fail("TestBuildRoomInsideAnotherRoom Failed");
			}
		}

		/// <summary>
		/// Stairs at (2,3) must succeed once a junkyard sits at (0,3), while TestBuildStairs shows
		/// that stairs alone fail.
		/// </summary>
		void TestBuildStairsNextToRoom()
		{
			BaseCamp baseCamp = CreateBaseCamp();
			
			BuildRoom(baseCamp, RoomJunkyardTemplate, 0, 3);

			if (BuildRoom(baseCamp, RoomStairsTemplate, 2, 3) == false)
			{
				IntegrationTest.Fail("TestBuildStairsNextToRoom Failed");
			}
		}

		/// <summary>
		/// Stairs one row below ground, at (2,2), must succeed when a junkyard is at (0,3).
		/// </summary>
		void TestBuildUndergroundStairs()
		{
			BaseCamp baseCamp = CreateBaseCamp();
		
			BuildRoom(baseCamp, RoomJunkyardTemplate, 0, 3);
			
			if (BuildRoom(baseCamp, RoomStairsTemplate, 2, 2) == false)
			{
				IntegrationTest.Fail("TestBuildUndergroundStairs Failed");
			}
		}

        /// <summary>
        /// With a junkyard at (0,3) and stairs at (2,3), an orchard at (0,4) must fail, while
        /// TestBuildUpperRoomWithConnection expects a junkyard at that spot to succeed.
        /// </summary>
        void TestBuildUpperRoomWithoutConnection()
        {
            BaseCamp baseCamp = CreateBaseCamp();

            BuildRoom(baseCamp, RoomJunkyardTemplate, 0, 3);
            BuildRoom(baseCamp, RoomStairsTemplate, 2, 3);


            if (BuildRoom(baseCamp, RoomOrchardTemplate, 0, 4))
            {
                IntegrationTest.Fail("TestBuildUpperRoomWithoutConnections Failed");
            }
        }

        void TestBuildUpperRoomWithConnection()
        {
            BaseCamp baseCamp = CreateBaseCamp();

            BuildRoom(baseCamp, RoomJunkyardTemplate, 0, 3);
            BuildRoom(baseCamp, RoomStairsTemplate, 2, 3);
            
            if (BuildRoom(baseCamp, RoomJunkyardTemplate, 0, 4) == false)
            {
                IntegrationTest.Fail("TestBuildUpperRoomWithConnections Failed");
            }
        }

        /// <summary>
        /// With junkyards at x 0 and 3, stairs at x 2 and an orchard at (3,4), a warehouse at (4,4)
        /// must be rejected.
        /// </summary>
        void TestBuildRoomWithFloatingSector()
        {
            BaseCamp baseCamp = CreateBaseCamp();

            BuildRoom(baseCamp, RoomJunkyardTemplate, 0, 3);
            BuildRoom(baseCamp, RoomStairsTemplate, 2, 3);
            BuildRoom(baseCamp, RoomJunkyardTemplate, 3, 3);
            BuildRoom(baseCamp, RoomOrchardTemplate, 3, 4);

            if (BuildRoom(baseCamp, RoomWarehouseTemplate, 4, 4))
            {
                IntegrationTest.Fail("TestBuildRoomWithFloatingSector Failed");
            }
        }

        /// <summary>
        /// A junkyard below ground_level with no stairs must fail, and the next case adds stairs at
        /// (2,2) and expects (3,2) to succeed.
        /// </summary>
        void TestBuildUndergroundRoomWithoutConnection()
        {
            BaseCamp baseCamp = CreateBaseCamp();

            if (BuildRoom(baseCamp, RoomJunkyardTemplate, 0, 2))
            {
                IntegrationTest.Fail("TestBuildUndergroundRoomWithoutConnection Failed");
            }
        }

        void TestBuildUndergroundRoomWithConnection()
        {
            BaseCamp baseCamp = CreateBaseCamp();

            BuildRoom(baseCamp, RoomJunkyardTemplate, 0, 3);
            BuildRoom(baseCamp, RoomStairsTemplate, 2, 2);

            if (BuildRoom(baseCamp, RoomJunkyardTemplate, 3, 2) == false)
            {
                IntegrationTest.Fail("TestBuildUndergroundWithConnection Failed");
            }
        }

        /// <summary>
        /// An orchard at (0,4) above another orchard at (0,3) must fail even with stairs at (1,3).
        /// </summary>
        void TestBuildOrchardBelowRoom()
        {
            BaseCamp baseCamp = CreateBaseCamp();

            BuildRoom(baseCamp, RoomOrchardTemplate, 0, 3);
            BuildRoom(baseCamp, RoomStairsTemplate, 1, 3);


            if (BuildRoom(baseCamp, RoomOrchardTemplate, 0, 4))
            {
                IntegrationTest.Fail("TestBuildOrchardBelowRoom Failed");
            }
        }

        /// <summary>
        /// An orchard at (1,2), below ground, must fail even with stairs at (2,2) and a junkyard
        /// above.
        /// </summary>
        void TestBuildOrchardUnderground()
        {
            BaseCamp baseCamp = CreateBaseCamp();

            BuildRoom(baseCamp, RoomJunkyardTemplate, 0, 3);
            BuildRoom(baseCamp, RoomStairsTemplate, 2, 2);


            if (BuildRoom(baseCamp, RoomOrchardTemplate, 1, 2))
            {
                IntegrationTest.Fail("TestBuildOrchardUnderground Failed");
            }
        }

        /// <summary>
        /// Each call returns a new camp (width 12, height 6, ground_level 3), so cases never share
        /// placed rooms.
        /// </summary>
        BaseCamp CreateBaseCamp()
        {
            BaseCampStaticModel staticModel = new BaseCampStaticModel { id = "test_basecamp_template", width = 12, height = 6, ground_level = 3 };
            BaseCampDynamicModel dynamicModel = new BaseCampDynamicModel { id = "test_basecamp_data", templateId = "test_basecamp_template" };

            return new BaseCamp(staticModel, dynamicModel);
        }

        /// <summary>
        /// Returns false without placing when CanBeBuilt rejects, and otherwise returns PlaceRoom's
        /// result, called with true as its last argument. The dynamic model id comes from the
        /// coordinates, so x 2, y 3 gives "Room_2_3".
        /// </summary>
        bool BuildRoom(BaseCamp baseCamp, RoomStaticModel roomTemplate, int x, int y)
        {
            RoomDynamicModel roomDynamicModel = RoomController.CreateRoomDynamicModel("Room_" + x + "_" + y, 0, 0);
            RoomModel roomModel = _roomFactory.Create(roomTemplate, roomDynamicModel);
            
            if (BaseCampController.CanBeBuilt(baseCamp, roomModel, x, y) == false)
            {
                return false;
            }

            return BaseCampController.PlaceRoom(baseCamp, roomModel, x, y, true);
        }

        /// <summary>
        /// A type string that matches no case builds nothing, but the camp is still shown again
        /// afterwards.
        /// </summary>
        public void BuildRoomFromUI(string type, int x, int y)
        {
            switch (type)
            {
                case "stairs" : 
                    BuildRoom(BaseCamp, RoomStairsTemplate, x, y);
                    break;
                case "junkyard" :
                    BuildRoom(BaseCamp, RoomJunkyardTemplate, x, y);
                    break;
                case "warehouse" :
                    BuildRoom(BaseCamp, RoomWarehouseTemplate, x, y);
                    break;
                case "fakeWarehouse" :
                    BuildRoom(BaseCamp, RoomFakeWarehouseTemplate, x, y);
                    break;
                case "orchard" :
                    BuildRoom(BaseCamp, RoomOrchardTemplate, x, y);
                    break;
            }
            
           ShowBaseCamp();
        }

        public void DemolishRoom(int roomIndex)
        {
        }

        /// <summary>
        /// Shows whichever camp the BaseCamp field holds at call time, either the one made in Start
        /// or one passed to InitializeBaseCamp.
        /// </summary>
        public void ShowBaseCamp()
        {
            BaseCampController.Show(BaseCamp);
        }
	}
}
