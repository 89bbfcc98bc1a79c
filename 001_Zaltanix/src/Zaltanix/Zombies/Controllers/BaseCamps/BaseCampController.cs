using System.Collections.Generic;
using UnityEngine;
using zaltanix.buildings;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.Pathfinder;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Connections;
using Zaltanix.Zombies.Controllers.Rooms.Sectors;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Connections;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Views.BaseCamps;
using Zaltanix.Zombies.Views.Rooms;
using Zaltanix.Zombies.Views.Rooms.Sectors;
using Zenject;

namespace Zaltanix.Zombies.Controllers.BaseCamps
{
    /// <summary>
    /// The base camp's layout rules and upkeep. A room fits where it stays inside the grid and
    /// overlaps no other room. It stands where each cell of its bottom row above the ground rests
    /// on a room that is not an orchard (the ground and the rows below it hold by themselves);
    /// orchards are never built underground. It is reached when a chain of rooms side by side on a
    /// shared row (or stairs over stairs) leads to a room on the ground row other than stairs, the
    /// camp's entrances.
    /// </summary>
    public class BaseCampController : MonoBehaviour
    {
        public const string StairsType = "stairs";
        public const string OrchardType = "orchard";

        public BaseCampView View;

        [Inject] private RoomModel.Factory _roomFactory;
        [Inject(Optional = true)] private RoomController _roomController;
        [Inject(Optional = true)] private SectorController _sectorController;
        [Inject(Optional = true)] private PathfinderController _pathfinderController;
        [Inject(Optional = true)] private ConnectionController _connectionController;
        [Inject(Optional = true)] private IWarehouse<RoomModel> _roomsWarehouse;
        [Inject(Id = "player", Optional = true)] private Faction _playerFaction;
        [Inject(Optional = true)] private BuildingsController _buildingsController;
        [Inject(Optional = true)] private IWarehouse<Building> _buildingsWarehouse;
        [Inject(Optional = true)] private UserController _userController;
        [Inject(Id = "localplayer", Optional = true)] private UserModel _userModel;
        [Inject(Id = "localplayer", Optional = true)] private Zaltanix.Game.GameDynamicModel _gameDynamicModel;
        [Inject] private DiContainer _container;

        public BaseCampDoorsSystem BaseDoorsSystem { get; private set; }

        private readonly HashSet<RoomModel> _placeholders = new HashSet<RoomModel>();
        private readonly HashSet<RoomModel> _unreachableRooms = new HashSet<RoomModel>();
        private int _createdRooms;

        [Inject]
        private void InjectDoorsSystem(DiContainer container)
        {
            BaseDoorsSystem = container.Instantiate<BaseCampDoorsSystem>();
        }

        /// <summary>
        /// A room's place on the grid while the rules look at it.
        /// </summary>
        private class Footprint
        {
            public RoomModel Room;
            public int X, Y, Width, Height;
            public bool IsStairs;
            public bool IsOrchard;

            public Footprint(RoomModel room, int x, int y)
            {
                Room = room;
                X = x;
                Y = y;
                Width = Mathf.Max(1, room.Width);
                Height = Mathf.Max(1, room.Height);
                IsStairs = IsOfType(room, StairsType);
                IsOrchard = IsOfType(room, OrchardType) || room is Orchard;
            }

            public bool Covers(int x, int y)
            {
                return x >= X && x < X + Width && y >= Y && y < Y + Height;
            }

            public bool Overlaps(Footprint other)
            {
                return X < other.X + other.Width && other.X < X + Width && Y < other.Y + other.Height && other.Y < Y + Height;
            }

            /// <summary>
            /// Side by side with a shared row, or (both stairs) one right over the other.
            /// </summary>
            public bool IsConnectedTo(Footprint other)
            {
                bool sharedRow = Y < other.Y + other.Height && other.Y < Y + Height;
                if (sharedRow && (X + Width == other.X || other.X + other.Width == X))
                {
                    return true;
                }
                bool sharedColumn = X < other.X + other.Width && other.X < X + Width;
                return IsStairs && other.IsStairs && sharedColumn && (Y + Height == other.Y || other.Y + other.Height == Y);
            }
        }

        private static bool IsOfType(RoomModel room, string type)
        {
            return room.Template != null && room.Template.type == type;
        }

        private static List<Footprint> Footprints(BaseCamp baseCamp, RoomModel except)
        {
            var footprints = new List<Footprint>();
            foreach (RoomModel room in baseCamp)
            {
                if (room != except)
                {
                    footprints.Add(new Footprint(room, room.X, room.Y));
                }
            }
            return footprints;
        }

        #region Rules

        private static bool IsInside(BaseCamp baseCamp, Footprint footprint)
        {
            return footprint.X >= 0 && footprint.Y >= 0 && footprint.X + footprint.Width <= baseCamp.Width
                && footprint.Y + footprint.Height <= baseCamp.Height;
        }

        private static bool Fits(BaseCamp baseCamp, Footprint footprint, List<Footprint> others)
        {
            if (!IsInside(baseCamp, footprint))
            {
                return false;
            }
            foreach (Footprint other in others)
            {
                if (other.Overlaps(footprint))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool Stands(BaseCamp baseCamp, Footprint footprint, List<Footprint> others)
        {
            if (footprint.IsOrchard && footprint.Y < baseCamp.GroundLevel)
            {
                return false;
            }
            if (footprint.Y <= baseCamp.GroundLevel)
            {
                return true;
            }
            for (int x = footprint.X; x < footprint.X + footprint.Width; x++)
            {
                Footprint below = others.Find(other => other.Covers(x, footprint.Y - 1));
                if (below == null || below.IsOrchard)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The footprints reached from the entrances (walking the connections).
        /// </summary>
        private static HashSet<Footprint> Reached(BaseCamp baseCamp, List<Footprint> footprints)
        {
            var reached = new HashSet<Footprint>();
            var queue = new Queue<Footprint>();
            foreach (Footprint footprint in footprints)
            {
                if (!footprint.IsStairs && footprint.Y == baseCamp.GroundLevel)
                {
                    reached.Add(footprint);
                    queue.Enqueue(footprint);
                }
            }

            while (queue.Count > 0)
            {
                Footprint current = queue.Dequeue();
                foreach (Footprint other in footprints)
                {
                    if (!reached.Contains(other) && current.IsConnectedTo(other))
                    {
                        reached.Add(other);
                        queue.Enqueue(other);
                    }
                }
            }
            return reached;
        }

        private static bool IsReached(BaseCamp baseCamp, Footprint footprint, List<Footprint> others)
        {
            var all = new List<Footprint>(others);
            all.Add(footprint);
            return Reached(baseCamp, all).Contains(footprint);
        }

        /// <summary>
        /// The room may be built with its corner at the cell: it fits, stands and is reached. The
        /// room itself, if already placed, is left out of the others.
        /// </summary>
        public bool CanBeBuilt(BaseCamp baseCamp, RoomModel room, int x, int y)
        {
            if (room == null)
            {
                return false;
            }
            var footprint = new Footprint(room, x, y);
            List<Footprint> others = Footprints(baseCamp, room);
            return Fits(baseCamp, footprint, others) && Stands(baseCamp, footprint, others) && IsReached(baseCamp, footprint, others);
        }

        public bool FitsIn(BaseCamp baseCamp, RoomModel room, Vector2 gridPosition)
        {
            return Fits(baseCamp, new Footprint(room, (int)gridPosition.x, (int)gridPosition.y), Footprints(baseCamp, room));
        }

        /// <summary>
        /// The room of the building template (the one placed at the cell first; a null template
        /// stands for rooms without a building) would stand with its corner at the cell.
        /// </summary>
        public bool CheckRoomFoundations(BaseCamp baseCamp, BuildingStaticModel building, Vector2 gridPosition)
        {
            RoomModel room = null;
            foreach (RoomModel candidate in baseCamp)
            {
                bool ofBuilding = candidate.Template != null && (building == null
                    ? string.IsNullOrEmpty(candidate.Template.building_static_id) : candidate.Template.building_static_id == building.id);
                if (ofBuilding && (room == null || (candidate.X == (int)gridPosition.x && candidate.Y == (int)gridPosition.y)))
                {
                    room = candidate;
                }
            }
            if (room == null)
            {
                return false;
            }
            return Stands(baseCamp, new Footprint(room, (int)gridPosition.x, (int)gridPosition.y), Footprints(baseCamp, room));
        }

        /// <summary>
        /// The placed room is reached from the camp's entrances, as CheckLayoutConnectivity last found.
        /// </summary>
        public bool CanBeReached(BaseCamp baseCamp, RoomModel room)
        {
            return Footprints(baseCamp, null).Exists(footprint => footprint.Room == room) && !_unreachableRooms.Contains(room);
        }

        /// <summary>
        /// Notes which rooms the entrances do not reach, for CanBeReached.
        /// </summary>
        public void CheckLayoutConnectivity(BaseCamp baseCamp)
        {
            _unreachableRooms.Clear();
            List<Footprint> footprints = Footprints(baseCamp, null);
            HashSet<Footprint> reached = Reached(baseCamp, footprints);
            foreach (Footprint footprint in footprints)
            {
                if (!reached.Contains(footprint))
                {
                    _unreachableRooms.Add(footprint.Room);
                }
            }
        }

        /// <summary>
        /// Every room fits, stands and is reached.
        /// </summary>
        public bool IsValidLayout(BaseCamp baseCamp)
        {
            List<Footprint> footprints = Footprints(baseCamp, null);
            HashSet<Footprint> reached = Reached(baseCamp, footprints);
            foreach (Footprint footprint in footprints)
            {
                List<Footprint> others = footprints.FindAll(other => other != footprint);
                if (!Fits(baseCamp, footprint, others) || !Stands(baseCamp, footprint, others) || !reached.Contains(footprint))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Placement

        /// <summary>
        /// Puts the room at the cell and into the camp. With check, a room that would not fit there
        /// is left out and false returned; without it the room is placed anyway (a room dragged
        /// around while editing). Its view, if any, moves to the cell.
        /// </summary>
        public bool PlaceRoom(BaseCamp baseCamp, RoomModel room, int x, int y, bool check)
        {
            if (room == null)
            {
                return false;
            }
            if (check && !Fits(baseCamp, new Footprint(room, x, y), Footprints(baseCamp, room)))
            {
                return false;
            }

            room.Data.x = x;
            room.Data.y = y;
            baseCamp.RemoveRoom(room);
            baseCamp.AddRoom(room);

            RoomView view = _roomController != null ? _roomController.FindView(room) : null;
            if (view != null && View != null && View.mouseToGrid != null)
            {
                view.transform.position = View.mouseToGrid.ConvertToWorldPosition(x, y);
            }
            return true;
        }

        public bool PlaceRoom(BaseCamp baseCamp, RoomModel room, Vector2 gridPosition, bool check)
        {
            return PlaceRoom(baseCamp, room, (int)gridPosition.x, (int)gridPosition.y, check);
        }

        /// <summary>
        /// Takes the room out of the camp; with freeView its view goes back to its pool too, and a
        /// room the player owns leaves the rooms warehouse.
        /// </summary>
        public void RemoveRoom(BaseCamp baseCamp, RoomModel room, bool freeView)
        {
            if (room == null)
            {
                return;
            }
            baseCamp.RemoveRoom(room);
            _unreachableRooms.Remove(room);
            if (!freeView)
            {
                return;
            }

            _placeholders.Remove(room);
            if (_roomController != null)
            {
                _roomController.FreeView(room);
            }
            if (_roomsWarehouse != null && _roomsWarehouse.Find(room.Id) == room)
            {
                _roomsWarehouse.Unregister(room.Id);
            }
        }

        /// <summary>
        /// A new room of the template at the cell, on the player's side: its building is started
        /// (paid), it is registered in the rooms warehouse and the player's rooms, placed and shown
        /// with its building's time left. Placeholders lying there make way for it. The main
        /// improvement, if any, moves into its first free slot. Null when the building cannot be
        /// started (the placeholders are gone all the same).
        /// </summary>
        public RoomModel CreateRoom(BaseCamp baseCamp, RoomStaticModel template, int x, int y, RoomImprovement mainImprovement)
        {
            string id = NewRoomId(baseCamp, template, template.id);
            var footprint = new Footprint(new RoomModel(template, new RoomDynamicModel()), x, y);
            foreach (RoomModel placeholder in new List<RoomModel>(_placeholders))
            {
                if (new Footprint(placeholder, placeholder.X, placeholder.Y).Overlaps(footprint))
                {
                    RemoveRoomPlaceholder(baseCamp, placeholder);
                }
            }

            if (!CreateBuilding(id, template))
            {
                Debug.LogWarning("BaseCampController: the building of a new " + template.id + " could not be started");
                RefreshBaseProps(baseCamp);
                return null;
            }

            RoomModel room = NewRoom(template, id, x, y);
            if (_roomsWarehouse != null && _roomsWarehouse.Find(room.Id) == null)
            {
                _roomsWarehouse.Register(room.Id, room);
            }
            if (_gameDynamicModel != null)
            {
                _gameDynamicModel.SetRoom(room.Id, room.Data);
            }

            if (mainImprovement != null)
            {
                int slot = System.Array.IndexOf(room.Improvements, null);
                if (slot >= 0)
                {
                    room.Improvements[slot] = mainImprovement;
                    mainImprovement.Data.roomId = room.Id;
                    mainImprovement.Data.index = slot;
                }
            }

            PlaceRoom(baseCamp, room, x, y, false);
            RoomView view = ShowRoom(room);
            if (view != null && room.Building != null && room.Building.IsBuilding)
            {
                view.StartBuildingAction(_buildingsController.CalculateBuildRemainingTime(id, room.Level + 1));
            }
            HideUndergroundTile(baseCamp, x, y, room.Width, room.Height);
            return room;
        }

        public RoomModel CreateRoom(BaseCamp baseCamp, RoomStaticModel template, Vector2 gridPosition)
        {
            return CreateRoom(baseCamp, template, (int)gridPosition.x, (int)gridPosition.y, null);
        }

        private string NewRoomId(BaseCamp baseCamp, RoomStaticModel template, string prefix)
        {
            string id;
            do
            {
                id = prefix + "_" + (++_createdRooms);
            }
            while (GetRoomById(baseCamp, id) != null || (_roomsWarehouse != null && _roomsWarehouse.Find(id) != null)
                || (_buildingsController != null && _buildingsController.GetData(id) != null));
            return id;
        }

        private RoomModel NewRoom(RoomStaticModel template, string id, int x, int y)
        {
            RoomModel room = _roomFactory.Create(template, new RoomDynamicModel { id = id, templateId = template.id, x = x, y = y });
            room.Faction = _playerFaction;
            return room;
        }

        /// <summary>
        /// Starts the construction of the room's building (same id), paying its first level; what
        /// it costs is taken from the player's balances. True when there is no building to make.
        /// </summary>
        private bool CreateBuilding(string id, RoomStaticModel template)
        {
            if (_buildingsController == null || _buildingsWarehouse == null || string.IsNullOrEmpty(template.building_static_id))
            {
                return true;
            }
            if (!_buildingsController.Create(id, template.building_static_id, null))
            {
                return false;
            }

            if (_userController != null && _userModel != null)
            {
                foreach (var pair in _userModel.resources)
                {
                    int change = _buildingsController.resources.Get(pair.Key) - pair.Value.Value;
                    if (change != 0)
                    {
                        _userController.AddResourceAmount(pair.Key, change);
                    }
                }
            }

            Building building = _container.Instantiate<Building>();
            building.Id = id;
            _buildingsWarehouse.Register(id, building);
            return true;
        }

        /// <summary>
        /// A room of the template shown while the player looks for its place; it is not in the
        /// camp until placed, and never in the warehouse.
        /// </summary>
        public RoomModel CreateRoomPlaceholder(BaseCamp baseCamp, RoomStaticModel template, Vector2 gridPosition)
        {
            if (template == null)
            {
                return null;
            }
            RoomModel room = NewRoom(template, NewRoomId(baseCamp, template, "placeholder_" + template.id), (int)gridPosition.x, (int)gridPosition.y);
            _placeholders.Add(room);
            ShowRoom(room);
            return room;
        }

        public void RemoveRoomPlaceholder(BaseCamp baseCamp, RoomModel placeholder)
        {
            if (placeholder == null || !_placeholders.Contains(placeholder))
            {
                return;
            }
            RemoveRoom(baseCamp, placeholder, true);
            ShowUndergroundTile(baseCamp, placeholder.X, placeholder.Y, placeholder.Width, placeholder.Height);
        }

        /// <summary>
        /// The first cell where a room of the template can be built: rows from the ground up, then
        /// the rows below it, each from left to right. (-1, -1) when there is none.
        /// </summary>
        public Vector2 FindBestPositionForBuilding(BaseCamp baseCamp, RoomStaticModel template)
        {
            if (template == null)
            {
                return new Vector2(-1, -1);
            }
            var probe = new RoomModel(template, new RoomDynamicModel { id = "probe" });
            var rows = new List<int>();
            for (int y = baseCamp.GroundLevel; y < baseCamp.Height; y++)
            {
                rows.Add(y);
            }
            for (int y = baseCamp.GroundLevel - 1; y >= 0; y--)
            {
                rows.Add(y);
            }

            foreach (int y in rows)
            {
                for (int x = 0; x < baseCamp.Width; x++)
                {
                    if (CanBeBuilt(baseCamp, probe, x, y))
                    {
                        return new Vector2(x, y);
                    }
                }
            }
            return new Vector2(-1, -1);
        }

        #endregion

        #region Lookups

        /// <summary>
        /// The room covering the cell; null when none does.
        /// </summary>
        public RoomModel GetRoom(BaseCamp baseCamp, int x, int y)
        {
            foreach (RoomModel room in baseCamp)
            {
                if (new Footprint(room, room.X, room.Y).Covers(x, y))
                {
                    return room;
                }
            }
            return null;
        }

        public RoomModel GetRoom(BaseCamp baseCamp, Vector2 gridPosition)
        {
            return GetRoom(baseCamp, (int)gridPosition.x, (int)gridPosition.y);
        }

        private static RoomModel GetRoomById(BaseCamp baseCamp, string id)
        {
            foreach (RoomModel room in baseCamp)
            {
                if (room.Id == id)
                {
                    return room;
                }
            }
            return null;
        }

        /// <summary>
        /// The view of the shown camp's room of that id; null when there is none.
        /// </summary>
        public RoomView GetRoomInBaseById(string roomId)
        {
            if (View == null || View.Model == null || _roomController == null)
            {
                return null;
            }
            RoomModel room = GetRoomById(View.Model, roomId);
            return room != null ? _roomController.FindView(room) : null;
        }

        /// <summary>
        /// The free cell just left of the camp's rooms on the row (column 0 when the row is
        /// empty); the squads deploy there.
        /// </summary>
        public Vector2 LeftmostAvailableSector(BaseCamp baseCamp, int level)
        {
            int left = baseCamp.Width;
            foreach (RoomModel room in baseCamp)
            {
                if (level >= room.Y && level < room.Y + Mathf.Max(1, room.Height))
                {
                    left = Mathf.Min(left, room.X);
                }
            }
            return new Vector2(left == baseCamp.Width ? 0 : left - 1, level);
        }

        /// <summary>
        /// The free cell just right of the camp's rooms on the row (the last column when the row
        /// is empty).
        /// </summary>
        public Vector2 RightmostAvailableSector(BaseCamp baseCamp, int level)
        {
            int right = -1;
            foreach (RoomModel room in baseCamp)
            {
                if (level >= room.Y && level < room.Y + Mathf.Max(1, room.Height))
                {
                    right = Mathf.Max(right, room.X + Mathf.Max(1, room.Width));
                }
            }
            return new Vector2(right == -1 ? baseCamp.Width - 1 : right, level);
        }

        /// <summary>
        /// The orthographic size that shows the whole camp's grid, plus a cell around it.
        /// </summary>
        public float CalculateDefaultCameraZoom(BaseCamp baseCamp)
        {
            float cellWidth = View != null && View.mouseToGrid != null ? View.mouseToGrid.cellWidth : 1f;
            float cellHeight = View != null && View.mouseToGrid != null ? View.mouseToGrid.cellHeight : 1f;
            float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
            float halfHeight = (baseCamp.Height + 2) * cellHeight / 2f;
            float halfWidth = (baseCamp.Width + 2) * cellWidth / 2f;
            return Mathf.Max(halfHeight, halfWidth / aspect);
        }

        #endregion

        #region Display

        /// <summary>
        /// Shows the camp: its cells, its rooms, its walls and the underground tiles.
        /// </summary>
        public void Show(BaseCamp baseCamp)
        {
            if (_sectorController != null)
            {
                _sectorController.Show(baseCamp, View.mouseToGrid, View.transform);
            }
            View.UpdateView(baseCamp);
            RefreshBaseProps(baseCamp);
        }

        private RoomView ShowRoom(RoomModel room)
        {
            if (View == null || _roomController == null)
            {
                return null;
            }
            return View.ShowRoom(room);
        }

        /// <summary>
        /// Brings the camp's pieces up to its layout: the connectivity, the walls, the doors and
        /// the underground tiles (shown where no room is dug).
        /// </summary>
        public void RefreshBaseProps(BaseCamp baseCamp)
        {
            CheckLayoutConnectivity(baseCamp);
            RefreshExteriorWalls(baseCamp);
            if (View != null && View.mouseToGrid != null)
            {
                BaseDoorsSystem.CreateDoors(baseCamp, View.mouseToGrid);
            }
            for (int x = 0; x < baseCamp.Width; x++)
            {
                for (int y = 0; y < baseCamp.GroundLevel; y++)
                {
                    ToggleUndergroundTile(baseCamp, x, y, GetRoom(baseCamp, x, y) == null);
                }
            }
        }

        /// <summary>
        /// A wall at each side of a room that has no room beside it, and a door between rooms side
        /// by side; stairs join the rooms on each of their rows.
        /// </summary>
        public void RefreshExteriorWalls(BaseCamp baseCamp)
        {
            if (!ConnectionsReady() || View == null)
            {
                return;
            }
            _connectionController.FreeAll();

            foreach (RoomModel room in baseCamp)
            {
                var footprint = new Footprint(room, room.X, room.Y);
                for (int y = footprint.Y; y < footprint.Y + footprint.Height; y++)
                {
                    ShowConnection(baseCamp, footprint, footprint.X - 1, y, footprint.X);
                    ShowConnection(baseCamp, footprint, footprint.X + footprint.Width, y, footprint.X + footprint.Width);
                }
            }
        }

        /// <summary>
        /// The connection pools are initialized at their first use here (those nobody initialized
        /// yet); false when there is no connection controller or pool.
        /// </summary>
        private bool ConnectionsReady()
        {
            if (_connectionController == null)
            {
                return false;
            }
            if (_connectionController.pool == null)
            {
                if (_connectionController.GetComponent<ObjectPool>() == null)
                {
                    return false;
                }
                _connectionController.Initialize();
                InitializePool(_connectionController.OpenConnectionController);
                InitializePool(_connectionController.DoorConnectionController);
                InitializePool(_connectionController.WallConnectionController);
                InitializePool(_connectionController.StairsConnectionController);
            }
            return true;
        }

        private static void InitializePool<T, R>(PooledController<T, R> controller) where T : class, IModel where R : View<T>
        {
            if (controller != null && controller.pool == null && controller.GetComponent<ObjectPool>() != null)
            {
                controller.Initialize();
            }
        }

        private void ShowConnection(BaseCamp baseCamp, Footprint footprint, int neighbourX, int y, int edgeX)
        {
            RoomModel neighbour = GetRoom(baseCamp, neighbourX, y);
            Connection connection;
            if (neighbour == null)
            {
                connection = new WallConnection();
            }
            else if (neighbourX < footprint.X)
            {
                // The door between two rooms is shown once, by the room on its right.
                return;
            }
            else if (footprint.IsStairs || IsOfType(neighbour, StairsType))
            {
                connection = new StairsConnection();
            }
            else
            {
                connection = new DoorConnection();
            }

            connection.Id = connection.GetType().Name + "_" + edgeX + "_" + y;
            var view = _connectionController.Show(connection, View.transform);
            view.transform.position = View.mouseToGrid.ConvertToWorldPosition(edgeX, y);
        }

        public void ShowUndergroundTile(BaseCamp baseCamp, int x, int y, int width, int height)
        {
            ToggleUndergroundTiles(baseCamp, x, y, width, height, true);
        }

        public void ShowUndergroundTile(BaseCamp baseCamp, Vector2 gridPosition, int width, int height)
        {
            ToggleUndergroundTiles(baseCamp, (int)gridPosition.x, (int)gridPosition.y, width, height, true);
        }

        public void HideUndergroundTile(BaseCamp baseCamp, int x, int y, int width, int height)
        {
            ToggleUndergroundTiles(baseCamp, x, y, width, height, false);
        }

        public void HideUndergroundTile(BaseCamp baseCamp, Vector2 gridPosition, int width, int height)
        {
            ToggleUndergroundTiles(baseCamp, (int)gridPosition.x, (int)gridPosition.y, width, height, false);
        }

        private void ToggleUndergroundTiles(BaseCamp baseCamp, int x, int y, int width, int height, bool toggle)
        {
            for (int cx = x; cx < x + Mathf.Max(1, width); cx++)
            {
                for (int cy = y; cy < y + Mathf.Max(1, height); cy++)
                {
                    ToggleUndergroundTile(baseCamp, cx, cy, toggle);
                }
            }
        }

        private void ToggleUndergroundTile(BaseCamp baseCamp, int x, int y, bool toggle)
        {
            if (_sectorController != null && y < baseCamp.GroundLevel)
            {
                _sectorController.ToggleUndergroundTile(x, y, toggle);
            }
        }

        /// <summary>
        /// Reconfigures the characters' walking grid from the shown camp.
        /// </summary>
        public void UpdatePath()
        {
            if (_pathfinderController != null && View != null && View.Model != null)
            {
                _pathfinderController.ConfigureGridAfterRoomsSetting(_pathfinderController.Data, View.Model);
            }
        }

        /// <summary>
        /// Turns the grid's taps on or off.
        /// </summary>
        public void ToggleMouseToGridLogic(bool toggle)
        {
            if (toggle)
            {
                View.mouseToGrid.SubscribeToEvents();
            }
            else
            {
                View.mouseToGrid.UnsubscribeToEvents();
            }
        }

        /// <summary>
        /// The cell view under the pointer, on the plane of the grid; null off the grid.
        /// </summary>
        public SectorView GetLastSectorViewFromInputPlane()
        {
            if (_sectorController == null || Camera.main == null)
            {
                return null;
            }
            Vector3 world = Camera.main.ScreenToWorldPoint(UnityEngine.Input.mousePosition);
            Vector2 cell = View.mouseToGrid.ConvertToGridPosition(world);
            return _sectorController.FindView((int)cell.x, (int)cell.y);
        }

        #endregion
    }
}
