/*
 * Task that, when started, creates a test camp with the same values as TestBuild uses, shows it
 * through BaseCampController and hands it to TestBuild. Later UI builds through
 * TestBuild.BuildRoomFromUI then land on this camp. It creates no room templates, so it relies on
 * TestBuild having made them.
 */
using UnityEngine;
using zaltanix.taskmanager;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Sectors;

namespace Zaltanix.Zombies.Test
{
	public class TestBuildBaseCampTask : Task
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
		public TestBuild TestBuild;

		public BaseCamp BaseCamp;
		RoomStaticModel RoomJunkyardTemplate;
		RoomStaticModel RoomStairsTemplate;
		RoomStaticModel RoomWarehouseTemplate;
		RoomStaticModel RoomFakeWarehouseTemplate;
		RoomStaticModel RoomOrchardTemplate;

		protected override void DoStart()
		{
			Zenject.SceneContext sceneContext = GameObject.FindObjectOfType<Zenject.SceneContext>();
			Zenject.DiContainer container = sceneContext.Container;
			
            BaseCamp = CreateBaseCamp();
            ShowBaseCamp();

			// TestBuild must be assigned before the task starts, since DoStart calls it directly,
			// and the camp must already exist so TestBuild gets a non-null value.
			TestBuild.InitializeBaseCamp(BaseCamp);
		}

		/// <summary>
		/// Same static and dynamic values as TestBuild.CreateBaseCamp: width 12, height 6,
		/// ground_level 3.
		/// </summary>
		BaseCamp CreateBaseCamp()
        {
            BaseCampStaticModel staticModel = new BaseCampStaticModel { id = "test_basecamp_template", width = 12, height = 6, ground_level = 3 };
            BaseCampDynamicModel dynamicModel = new BaseCampDynamicModel { id = "test_basecamp_data", templateId = "test_basecamp_template" };

            return new BaseCamp(staticModel, dynamicModel);
        }

        public void ShowBaseCamp()
        {
            BaseCampController.Show(BaseCamp);
        }
	}
}
