/*
 * Sets up a test base camp and can populate it with rooms, pathfinding and a squad. DoStart builds
 * a 12 by 6 BaseCamp from hand-written static and dynamic models, stores it in the BaseCamp field
 * and completes the task at once. CreateRooms is a coroutine that runs in a fixed order. It waits
 * for the pathfinder grid, places rooms through BuildRoom, highlights every sector and shows the
 * camp. It then configures the grid from the placed rooms, waits until all rooms are ready, and
 * finally shows the pathfinder and a new squad before completing.
 */
using System.Collections;
using UnityEngine;
using Zenject;
using zaltanix.taskmanager;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Game;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Pathfinder;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Sectors;
using Zaltanix.Zombies.Controllers.Squads;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Model.Pathfinder;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Squads;
using Zaltanix.Zombies.Systems;

public class BuildBaseCampTestTask : Task
{
    /// <summary>
    /// Zenject fills these fields when it injects the task, so BuildRoom and CreateRooms can only
    /// run after injection.
    /// </summary>
    [Inject] protected BaseCampController BaseCampController;
    [Inject] protected IWarehouse<BaseCamp> BaseCampWarehouse;
    [Inject] protected RoomController RoomController;
    [Inject] protected PathfinderController PathfinderController;
    [Inject] protected SquadController SquadController;
    [Inject] protected SectorController SectorController;

    [Inject] public GameStaticModel gameStaticData;
    [Inject(Id = "localplayer")] public GameDynamicModel gameDynamicData;
    [Inject] public IWarehouse<RoomModel> roomsWarehouse;
    [Inject] public RoomModel.Factory roomFactory;
    [Inject] public RoomSystem roomSystem;

    /// <summary>
    /// Holds the camp that DoStart creates.
    /// </summary>
    private BaseCamp BaseCamp;

    public BuildBaseCampTestTask() { }

    /// <summary>
    /// Builds a fresh room model from the template and places it only if the camp accepts it at
    /// that cell; for example, x = 3, y = 3 gives a dynamic model named "Room_3_3". Returns whether
    /// it was placed.
    /// </summary>
    private bool BuildRoom(BaseCamp baseCamp, RoomStaticModel roomTemplate, int x, int y)
    {
        var roomDynamicModel = RoomController.CreateRoomDynamicModel("Room_" + x + "_" + y, 0, 0);
        var roomModel = roomFactory.Create(roomTemplate, roomDynamicModel);

        // When CanBeBuilt is false, the new model is never placed.
        if (BaseCampController.CanBeBuilt(baseCamp, roomModel, x, y))
        {
            BaseCampController.PlaceRoom(baseCamp, roomModel, x, y, true);

            return true;
        }
        else {
            return false;
        }
    }

    protected override void DoStart()
    {
        // Caps rendering at 60 frames per second for the test.
        Application.targetFrameRate = 60;

        // Gives a grid of 12 columns by 6 rows, with ground level at row 3.
        var baseCampStaticModel = new BaseCampStaticModel
        {
            id = "test_basecamp_template",
            width = 12,
            height = 6,
            ground_level = 3
        };

        // templateId matches the static model's id.
        var baseCampDinamic = new BaseCampDynamicModel
        {
            id = "test_basecamp_data",
            templateId = "test_basecamp_template"
        };

        BaseCamp = new BaseCamp(baseCampStaticModel, baseCampDinamic);

        // Completes right after building the camp model; no rooms are placed here.
        Complete();
    }

    private IEnumerator CreateRooms(BaseCamp baseCamp, PathfinderData pathfinder)
    {
        // Polls once per frame until the grid exists, because placement and the grid setup below
        // need it.
        while (!PathfinderController.IsGridCreated) {
            yield return null;
        }

        var RoomJunkyardTemplate = RoomController.CreateRoomTemplate("junkyard", "junkyard", 2, 1);
        var RoomStairsTemplate = RoomController.CreateRoomTemplate("stairs", "stairs", 1, 2);
        var RoomWarehouseTemplate = RoomController.CreateRoomTemplate("warehouse", "warehouse", 2, 1);
        var RoomFakeWarehouseTemplate = RoomController.CreateRoomTemplate("fakeWarehouse", "fakeWarehouse", 2, 1);
        var RoomOrchardTemplate = RoomController.CreateRoomTemplate("orchard", "orchard", 1, 1);

        // Most rooms go on row 3; the stairs at column 8 start on row 2.
        BuildRoom(baseCamp, RoomJunkyardTemplate, 0, 3);
        BuildRoom(baseCamp, RoomStairsTemplate, 2, 3);
        BuildRoom(baseCamp, RoomWarehouseTemplate, 3, 3);
        BuildRoom(baseCamp, RoomWarehouseTemplate, 5, 3);
        BuildRoom(baseCamp, RoomOrchardTemplate, 7, 3);
        BuildRoom(baseCamp, RoomStairsTemplate, 8, 2);
        BuildRoom(baseCamp, RoomWarehouseTemplate, 9, 3);
        BuildRoom(baseCamp, RoomStairsTemplate, 11, 3);
        
        // Visits every cell, which is 72 sectors for a 12 by 6 camp.
        for (int x = 0; x < baseCamp.Width; ++x)
        {
            for (int y = 0; y < baseCamp.Height; ++y)
            {
                SectorController.Highlight(baseCamp.GetSector(x, y).Id, true);
            }
        }

        BaseCampController.RefreshBaseProps(baseCamp);
        
        BaseCampController.Show(baseCamp);
        // Runs after all placements so the grid is configured from the final room layout.
        PathfinderController.ConfigureGridAfterRoomsSetting(pathfinder, baseCamp);
        // Waits a frame at a time until the pathfinder reports every room ready, then shows it.
        while (!PathfinderController.AllRoomsReady)
        {
            yield return null;
        }
        PathfinderController.Show(pathfinder);

        // Shows a squad built from an empty dynamic model.
        var newSquad = new Squad(new SquadDynamicModel());
        SquadController.Show(newSquad, SquadController.ViewParent);
        
        Complete();
    }

}
