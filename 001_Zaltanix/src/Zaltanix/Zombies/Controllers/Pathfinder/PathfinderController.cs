using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Model.Pathfinder;
using Zaltanix.Zombies.Model.Rooms;
using Zenject;

namespace Zaltanix.Zombies.Controllers.Pathfinder
{
    /// <summary>
    /// The walking grid of the base camp: a node per cell, at SectorDimensions apart, raised by
    /// NodeYAxisOffset and at depth NodeZDepth. The grid is made at Start; once the rooms are
    /// placed it is configured from them, and it is ready when every room has its view.
    /// </summary>
    public class PathfinderController : MonoBehaviour
    {
        [Inject(Optional = true)]
        private RoomController _roomController;

        [Header("Parameters")]
        public Vector2 SectorDimensions = Vector2.one;
        public float NodeYAxisOffset;
        public float NodeZDepth;
        public int initialWidth = 12;
        public int initialHeight = 6;

        public PathfinderData Data { get; private set; }
        public bool IsGridCreated { get; private set; }

        private BaseCamp _baseCamp;
        private readonly List<GameObject> _nodeViews = new List<GameObject>();

        private void Start()
        {
            CreateGrid();
        }

        public void CreateGrid()
        {
            if (Data == null)
            {
                Data = new PathfinderData(initialWidth, initialHeight);
            }
            IsGridCreated = true;
        }

        /// <summary>
        /// Every room of the camp has a view to walk through.
        /// </summary>
        public bool AllRoomsReady
        {
            get
            {
                if (_baseCamp == null)
                {
                    return false;
                }
                foreach (RoomModel room in _baseCamp)
                {
                    if (_roomController != null && _roomController.FindView(room) == null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Sizes the grid to the camp and marks its nodes: stairs cells, room cells, and the
        /// ground row outside the rooms (the surface the squads come in by).
        /// </summary>
        public void ConfigureGridAfterRoomsSetting(PathfinderData data, BaseCamp baseCamp)
        {
            if (data == null)
            {
                CreateGrid();
                data = Data;
            }
            Data = data;
            _baseCamp = baseCamp;
            data.Resize(baseCamp.Width, baseCamp.Height);

            for (int x = 0; x < baseCamp.Width; x++)
            {
                data.SetNode(x, baseCamp.GroundLevel, INodeType.Outside);
            }

            foreach (RoomModel room in baseCamp)
            {
                INodeType type = room.Template != null && room.Template.type == "stairs" ? INodeType.Stairs : INodeType.Room;
                for (int x = room.X; x < room.X + Mathf.Max(1, room.Width); x++)
                {
                    for (int y = room.Y; y < room.Y + Mathf.Max(1, room.Height); y++)
                    {
                        data.SetNode(x, y, type);
                    }
                }
            }
            IsGridCreated = true;
        }

        /// <summary>
        /// The world position of a node.
        /// </summary>
        public Vector3 NodeToWorldPosition(int x, int y)
        {
            return new Vector3(x * SectorDimensions.x, y * SectorDimensions.y + NodeYAxisOffset, NodeZDepth);
        }

        /// <summary>
        /// One marker object per walkable node, named after its kind and cell.
        /// </summary>
        public void Show(PathfinderData data)
        {
            foreach (GameObject view in _nodeViews)
            {
                Destroy(view);
            }
            _nodeViews.Clear();

            for (int x = 0; x < data.Width; x++)
            {
                for (int y = 0; y < data.Height; y++)
                {
                    if (!data.IsWalkable(x, y))
                    {
                        continue;
                    }
                    var node = new GameObject("Node_" + data.GetNode(x, y) + "_" + x + "_" + y);
                    node.transform.SetParent(transform);
                    node.transform.position = NodeToWorldPosition(x, y);
                    _nodeViews.Add(node);
                }
            }
        }
    }
}
