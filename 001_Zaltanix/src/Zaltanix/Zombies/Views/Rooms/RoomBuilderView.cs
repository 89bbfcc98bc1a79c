/*
 * Runs the editor for moving one room within the base camp. Show finds the room's view, places
 * four arrow containers around it and takes green and red overlays from pools keyed by room shape.
 * It then removes the room from the layout and places it back at its current cell, and hooks into
 * the room's dragger. Each drag step places the room at the new cell, swaps underground tiles and
 * shows green or red according to IsChangeValid. SaveChanges commits a valid layout and frees this
 * view, CancelChanges removes the room, and Clean returns the overlays and unhooks the dragger.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Behaviours;
using zaltanix.buildings;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.States.MainScene;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Utils.Input;
using UnityEngine;
using Zenject;
using Zaltanix.Zombies.Model.Resources;

namespace Zaltanix.Zombies.Views.Rooms
{
    public class RoomBuilderView : View<RoomBuilder>
    {
        [Header("References")]
        public Transform leftArrowContainer;
        public Transform rightArrowContainer;
        public Transform bottomArrowContainer;
        public Transform topArrowContainer;

        [Header("Parameters")]
        public float cellWidth;
        public float cellHeight;
        public float arrowsDepthOffset;
        public Color validColor;
        public Color invalidColor;

        [Inject] protected BaseCampController baseCampController;
        [Inject] protected RoomController roomController;
        [Inject] private RoomSystem _roomSystem;
		[Inject] protected BuildingsController _buildingsController;
        [Inject] private RoomBuilderController _roomBuilderController;

        private BuildingState _buildingState;
        [Inject(Id = "greenOverlayPool")] private PoolByType _greenOverlayPool;
        [Inject(Id = "redOverlayPool")] private PoolByType _redOverlayPool;
        private GameObject _greenOverlay;
        private GameObject _redOverlay;

        /// <summary>
        /// Taken from the edited room's view, so it stays null until a Show finds a room; Clean
        /// checks it to know whether anything was set up.
        /// </summary>
        protected SnappedDragOverGrid dragger;
        private RoomView _previousEditedRoomView;
        /// <summary>
        /// The cell the room was last placed on during this edit; its underground tile is shown
        /// again when the room moves away or the edit is cancelled.
        /// </summary>
        private Vector2 _lastGridPosition;
        private Vector2 _originalPosition;
        /// <summary>
        /// True from Show until Clean; drag steps arriving outside that span are ignored.
        /// </summary>
        private bool _isEditing;

        public RoomView EditedRoomView { get; private set; }

        /// <summary>
        /// Replaces the cell sizes set in the inspector; they drive every offset in Show,
        /// SaveChanges and OnPositionChanged.
        /// </summary>
        public void Initialize(float cellWidth, float cellHeight)
        {
            this.cellWidth = cellWidth;
            this.cellHeight = cellHeight;
        }

        /// <summary>
        /// If no view matches the room, Show returns after setting _isEditing, with no dragger,
        /// overlays or subscriptions.
        /// </summary>
        protected override void Show(RoomBuilder model)
        {
            _isEditing = true;
            _previousEditedRoomView = EditedRoomView;
            EditedRoomView = roomController.FindView(model.room);

            if (EditedRoomView == null)
            {
                Debug.LogWarning("Could not find view for room " + model.room + " while trying to show the room editor.");
                return;
            }
            dragger = EditedRoomView.GetComponent<SnappedDragOverGrid>();

            // The builder sits half a cell left of the room view, so with cellWidth 2 its origin
            // is 1 unit to the left.
            transform.position = EditedRoomView.transform.position
                - transform.right * cellWidth / 2f;

            // Posicionar los botones de flecha para facilitar la selecci√≥n de los recintos.
            leftArrowContainer.position = transform.position
                + transform.up * (float)model.room.Height * cellHeight / 2f
                + transform.forward * arrowsDepthOffset;
            // Left and right arrows sit at mid height on either side, and bottom and top arrows at
            // mid width below and above. All are pushed forward by arrowsDepthOffset. For a 3×2
            // room with 2×1 cells, the right arrow is 6 units right and 1 unit up from the origin.
            rightArrowContainer.position = transform.position
                + transform.right * (float)model.room.Width * cellWidth
                + transform.up * (model.room.Height / 2f) * cellHeight
                + transform.forward * arrowsDepthOffset;
            bottomArrowContainer.position = transform.position
                + transform.right * (float)model.room.Width * cellWidth / 2
                + transform.forward * arrowsDepthOffset;
            topArrowContainer.position = transform.position
                + transform.right * (float)model.room.Width * cellWidth / 2f
                + transform.up * (float)model.room.Height * cellHeight
                + transform.forward * arrowsDepthOffset;

            string poolObjectType;

            // Pools are keyed "orchard" for orchards and by size otherwise, so a 2-wide, 1-high
            // room asks for "2x1".
            if (model.room is Orchard)
                poolObjectType = "orchard";
            else
                poolObjectType = model.room.Width + "x" + model.room.Height;
            // Overlays are fetched only when missing; Clean sets both to null, so each edit after
            // a Clean takes fresh ones.
            if (_greenOverlay == null)
            {
                _greenOverlay = _greenOverlayPool.Provide(poolObjectType);
            }
            if (_redOverlay == null)
            {
                _redOverlay = _redOverlayPool.Provide(poolObjectType);
            }

            _greenOverlay.transform.SetParent(transform);
            _redOverlay.transform.SetParent(transform);
            // Both overlays are parented to the builder and start on the room's current cell in
            // world space.
            _greenOverlay.transform.position = baseCampController.View.mouseToGrid.ConvertToWorldPosition(model.room.X, model.room.Y);
            _redOverlay.transform.position = baseCampController.View.mouseToGrid.ConvertToWorldPosition(model.room.X, model.room.Y);

            EditedRoomView.MakeMovable();

            // The room's cell is read between removing it and placing it back at the model's X and
            // Y, so the layout holds the room at its starting cell when editing begins.
            baseCampController.RemoveRoom(baseCampController.View.Model, EditedRoomView.Model, false);
            _originalPosition = dragger.GridPosition;
            _lastGridPosition = _originalPosition;
            baseCampController.PlaceRoom(baseCampController.View.Model, base.Model.room, model.room.X, model.room.Y, false);
            baseCampController.RefreshExteriorWalls(baseCampController.View.Model);
            // The first overlay colour shows whether the room is valid where it starts.
            UpdateOverlay(IsChangeValid());

            dragger.OnDragEnd += OnDragEnd;
            dragger.OnPositionChanged += OnPositionChanged;
        }

        /// <summary>
        /// Returns both overlays to their pools, unhooks the dragger and ends editing;
        /// EditedRoomView is kept.
        /// </summary>
        public override void Clean()
        {
            // No room was shown yet: no overlays nor dragger to let go.
            if (dragger == null)
            {
                return;
            }
            _redOverlayPool.Free(_redOverlay);
            _greenOverlayPool.Free(_greenOverlay);
            _redOverlay = null;
            _greenOverlay = null;
            dragger.OnDragEnd -= OnDragEnd;
            dragger.OnPositionChanged -= OnPositionChanged;
            _isEditing = false;
        }

        /// <summary>
        /// Commits only when IsChangeValid passes; otherwise it logs and returns false and leaves
        /// the layout as it is. On success it refreshes walls, connectivity and the path, then asks
        /// the controller to free this view.
        /// </summary>
        public bool SaveChanges(bool goingToImprovement)
        {
            if (IsChangeValid())
            {
                baseCampController.RemoveRoom(baseCampController.View.Model, EditedRoomView.Model, false);
                // The cell is read half a cell above the room view's position; with cellHeight 2
                // that point is 1 unit up.
                Vector2 gridPos = baseCampController.View.mouseToGrid.ConvertToGridPosition(EditedRoomView.transform.position + Vector3.up * cellHeight / 2f);
                // When heading to improvements, the existing model is placed with the flag true;
                // otherwise a room is created from the model's template at that cell.
                if(goingToImprovement)
                    baseCampController.PlaceRoom(baseCampController.View.Model, EditedRoomView.Model, gridPos, true);
                else
                    baseCampController.CreateRoom(baseCampController.View.Model, EditedRoomView.Model.Template, gridPos);

                baseCampController.RefreshExteriorWalls(baseCampController.View.Model);
                baseCampController.CheckLayoutConnectivity(baseCampController.View.Model);
				
				baseCampController.UpdatePath();
                _roomBuilderController.FreeView(this);
                return true;
            }
            Debug.Log("Invalid change, so changes should not be saved.");
            return false;
        }

        /// <summary>
        /// Removes the room from wherever it now sits, rebuilds the exterior walls and shows the
        /// underground tile again at the last cell.
        /// </summary>
        public void CancelChanges()
        {
            baseCampController.RemoveRoom(baseCampController.View.Model, base.Model.room, false);
            baseCampController.RefreshExteriorWalls(baseCampController.View.Model);
            baseCampController.ShowUndergroundTile(baseCampController.View.Model, _lastGridPosition, EditedRoomView.Model.Width, EditedRoomView.Model.Height);
        }

        /// <summary>
        /// Connectivity is recomputed first. Then foundations, using the template found by
        /// building_static_id, reachability and fit are checked at the dragger's cell in that
        /// order, and the first failure returns false.
        /// </summary>
        public virtual bool IsChangeValid()
        {
            baseCampController.CheckLayoutConnectivity(baseCampController.View.Model);
			var gridPosition = dragger.GridPosition;
            if (!baseCampController.CheckRoomFoundations(baseCampController.View.Model, _buildingsController.GetTemplate(EditedRoomView.Model.Template.building_static_id), gridPosition))
            {
                return false;
            }

            if (!baseCampController.CanBeReached(baseCampController.View.Model, EditedRoomView.Model))
            {
                return false;
            }

            if (!baseCampController.FitsIn(baseCampController.View.Model, EditedRoomView.Model, gridPosition))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Exactly one overlay is active at a time: green for valid, red for invalid.
        /// </summary>
        private void UpdateOverlay(bool isValid)
        {
            if (isValid)
            {
                _greenOverlay.gameObject.SetActive(true);
                _redOverlay.gameObject.SetActive(false);
            }
            else
            {
                _redOverlay.gameObject.SetActive(true);
                _greenOverlay.gameObject.SetActive(false);
            }
        }

        private void OnDragEnd(Vector2 gridPosition)
        {
        }

        /// <summary>
        /// With an overlay present, each step moves the room in the layout. It removes the room,
        /// places it at the new cell and rebuilds walls. It shows the tile under the old cell,
        /// hides the tile under the new one, refreshes the room's improvements and recolours the
        /// overlay. The builder then records the cell and realigns itself half a cell left of the
        /// room view.
        /// </summary>
        private void OnPositionChanged(Vector2 gridPosition)
        {
            if(!_isEditing)
                return;

            if (_redOverlay != null || _greenOverlay != null)
            {
                baseCampController.RemoveRoom(baseCampController.View.Model, base.Model.room, false);
                baseCampController.PlaceRoom(baseCampController.View.Model, base.Model.room, gridPosition, false);
                baseCampController.RefreshExteriorWalls(baseCampController.View.Model);
                baseCampController.ShowUndergroundTile(baseCampController.View.Model, _lastGridPosition, base.Model.room.Width, base.Model.room.Height);
                baseCampController.HideUndergroundTile(baseCampController.View.Model, gridPosition, base.Model.room.Width, base.Model.room.Height);
                EditedRoomView.RefreshImprovements();
                UpdateOverlay(IsChangeValid());
            }
            _lastGridPosition = gridPosition;
            transform.position = EditedRoomView.transform.position - transform.right * cellWidth / 2f;
        }
    }
}
