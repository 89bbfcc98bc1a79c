using System;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Input
{
    /// <summary>
    /// Lets the player drag this object over a grid, cell by cell: pressing on its cell and moving
    /// snaps it to the cell under the pointer (plus the offset, e.g. a sector's centre), kept within
    /// the first width x height cells. Each new cell raises OnPositionChanged; letting go raises
    /// OnDragEnd. Only drags while enabled.
    /// </summary>
    public class SnappedDragOverGrid : MonoBehaviour
    {
        public event Action<Vector2> OnPositionChanged;
        public event Action<Vector2> OnDragEnd;

        public MouseToGrid MouseToGrid { get; private set; }
        /// <summary>
        /// The cell the object stands on: the nearest cell whose corner plus the offset is the
        /// object's position (it follows the object when its owner moves it).
        /// </summary>
        public Vector2 GridPosition
        {
            get
            {
                Vector3 local = transform.position - _offset - MouseToGrid.transform.position;
                return new Vector2(Mathf.Floor(local.x / MouseToGrid.cellWidth + 0.5f), Mathf.Floor(local.y / MouseToGrid.cellHeight + 0.5f));
            }
        }

        private Vector3 _offset;
        private int _width;
        private int _height;
        private bool _dragging;

        public void Initialize(MouseToGrid mouseToGrid, float offsetX, float offsetY, int width, int height)
        {
            MouseToGrid = mouseToGrid;
            _offset = new Vector3(offsetX, offsetY, 0);
            _width = width;
            _height = height;
        }

        private void OnDisable()
        {
            _dragging = false;
        }

        private void Update()
        {
            if (MouseToGrid == null)
            {
                return;
            }

            Vector2 pointer = PointerCell();
            if (UnityEngine.Input.GetMouseButtonDown(0) && pointer == GridPosition)
            {
                _dragging = true;
            }

            if (!_dragging)
            {
                return;
            }

            if (UnityEngine.Input.GetMouseButtonUp(0))
            {
                _dragging = false;
                if (OnDragEnd != null)
                {
                    OnDragEnd(GridPosition);
                }
                return;
            }

            pointer.x = Mathf.Clamp(pointer.x, 0, _width - 1);
            pointer.y = Mathf.Clamp(pointer.y, 0, _height - 1);
            if (pointer != GridPosition)
            {
                Vector3 position = MouseToGrid.ConvertToWorldPosition(pointer) + _offset;
                position.z = transform.position.z;
                transform.position = position;
                if (OnPositionChanged != null)
                {
                    OnPositionChanged(GridPosition);
                }
            }
        }

        private Vector2 PointerCell()
        {
            Vector3 world = Camera.main.ScreenToWorldPoint(UnityEngine.Input.mousePosition);
            return MouseToGrid.ConvertToGridPosition(world);
        }
    }
}
