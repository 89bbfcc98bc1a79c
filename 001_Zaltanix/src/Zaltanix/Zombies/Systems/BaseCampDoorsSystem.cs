using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Zombies.Controllers.Obstacles;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Utils.Input;
using Zaltanix.Zombies.Views.Obstacles.Static;
using Zaltanix.Zombies.Views.Rooms;
using Zenject;

namespace Zaltanix.Zombies.Systems
{
    /// <summary>
    /// The door obstacles of a base camp: one on each side of a room that opens to the outside or
    /// to a neighbouring room on the same row (shared by both rooms). They are made for battle
    /// and cleaned before the layout changes.
    /// </summary>
    public class BaseCampDoorsSystem
    {
        [Inject(Optional = true)]
        private DoorObstaclesController _doorObstaclesController;

        [Inject(Optional = true)]
        private RoomController _roomController;

        private readonly Dictionary<string, DoorObstacleView> _doors = new Dictionary<string, DoorObstacleView>();

        public int DoorsCount { get { return _doors.Count; } }

        /// <summary>
        /// Cleans the previous doors, then puts one door at the left and right edge of each
        /// room's bottom row. Stairs get none.
        /// </summary>
        public void CreateDoors(BaseCamp baseCamp, MouseToGrid grid)
        {
            CleanDoors(baseCamp);
            if (_doorObstaclesController == null || _roomController == null
                || (_doorObstaclesController.pool == null && _doorObstaclesController.GetComponent<ObjectPool>() == null))
            {
                return;
            }
            _doorObstaclesController.Initialize();

            foreach (RoomModel room in baseCamp)
            {
                if (room.Template != null && room.Template.type == "stairs")
                {
                    continue;
                }

                RoomView view = _roomController.FindView(room);
                if (view == null)
                {
                    continue;
                }

                AddDoor(room.X, room.Y, view, grid);
                AddDoor(room.X + Mathf.Max(1, room.Width), room.Y, view, grid);
            }
        }

        private void AddDoor(int x, int y, RoomView view, MouseToGrid grid)
        {
            string key = x + "_" + y;
            DoorObstacleView door;
            if (_doors.TryGetValue(key, out door))
            {
                _doorObstaclesController.AddRoomReferences(door, view);
                return;
            }

            door = _doorObstaclesController.CreateDoorObstacle(grid.ConvertToWorldPosition(x, y), view);
            _doors.Add(key, door);
        }

        /// <summary>
        /// Frees every door of the camp.
        /// </summary>
        public void CleanDoors(BaseCamp baseCamp)
        {
            if (_doorObstaclesController != null)
            {
                foreach (DoorObstacleView door in _doors.Values)
                {
                    _doorObstaclesController.FreeView(door);
                }
            }
            _doors.Clear();
        }
    }
}
