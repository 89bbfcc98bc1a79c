using UnityEngine;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Utils.Behaviours.States;
using Zaltanix.Zombies.Utils.Input;
using Zaltanix.Zombies.Views.Characters;
using Zaltanix.Zombies.Views.Rooms;
using Zenject;

namespace Zaltanix.Zombies.Views.BaseCamps
{
    /// <summary>
    /// Shows a base camp: its rooms laid on the grid (mouseToGrid), the scene's states (Management,
    /// Building, RoomInfo, Deploy, Battle...) and the two deploy areas the squads come in by.
    /// </summary>
    public class BaseCampView : View<BaseCamp>
    {
        [Header("References")]
        public MouseToGrid mouseToGrid;
        public StatesController statesController;
        public Transform roomsParent;
        public Transform leftDeployArea;
        public Transform rightDeployArea;

        [Inject(Optional = true)] private RoomController _roomController;
        [Inject(Optional = true)] private CharactersController _charactersController;
        [Inject(Id = "mainCamera", Optional = true)] private CameraBoxedZoom _camera;

        public bool IsNavigationLocked { get; private set; }

        /// <summary>
        /// The room last opened in RoomInfo mode.
        /// </summary>
        public RoomModel SelectedRoom { get; private set; }

        /// <summary>
        /// Sizes the grid to the camp, and shows each room at its cell (a view it already has is
        /// refreshed) with its characters not shown yet, on the room's side, each at its place in the
        /// room, patrolling.
        /// </summary>
        protected override void Show(BaseCamp model)
        {
            mouseToGrid.width = model.Width;
            mouseToGrid.height = model.Height;

            if (_roomController == null)
            {
                return;
            }
            foreach (RoomModel room in model)
            {
                RoomView shown = _roomController.FindView(room);
                if (shown != null)
                {
                    shown.UpdateView(room);
                }
                ShowRoom(room);
                foreach (Character character in room.Characters)
                {
                    if (_charactersController == null || _charactersController.FindView(character) != null)
                    {
                        continue;
                    }
                    character.Faction = room.Faction;
                    var view = (CharacterView)_charactersController.Show(character.TemplateId, character);
                    view.MovementController.Teleport(view.GetAssignedPosition(), Quaternion.identity);
                    view.StartPatrol();
                }
            }
        }

        /// <summary>
        /// The room's view at its cell; a room without a view gets one from its template's pool
        /// (null when there is no such pool), its dragger on the camp's grid.
        /// </summary>
        public RoomView ShowRoom(RoomModel room)
        {
            RoomView view = _roomController.FindView(room);
            if (view == null)
            {
                if (_roomController.FindPool(room.Template.id) == null)
                {
                    Debug.LogWarning("BaseCampView: no view pool for room template " + room.Template.id);
                    return null;
                }
                view = _roomController.Show(room, roomsParent != null ? roomsParent : transform);
            }
            if (view != null)
            {
                view.transform.position = mouseToGrid.ConvertToWorldPosition(room.X, room.Y);
                // The room is dragged over the camp's grid (cell by cell, its corner on the cell)
                // while it is placed.
                var dragger = view.GetComponent<SnappedDragOverGrid>();
                if (dragger != null)
                {
                    dragger.Initialize(mouseToGrid, 0, 0, Model != null ? Model.Width : mouseToGrid.width, Model != null ? Model.Height : mouseToGrid.height);
                    dragger.enabled = view.IsMovable;
                }
            }
            return view;
        }

        /// <summary>
        /// The view of the room that covers the cell; null for a cell no room covers.
        /// </summary>
        public RoomView GetRoomViewFromGrid(int x, int y)
        {
            if (Model == null || _roomController == null)
            {
                return null;
            }
            foreach (RoomModel room in Model)
            {
                if (x >= room.X && x < room.X + Mathf.Max(1, room.Width) && y >= room.Y && y < room.Y + Mathf.Max(1, room.Height))
                {
                    return _roomController.FindView(room);
                }
            }
            return null;
        }

        public RoomView GetRoomViewFromWorld(Vector3 position)
        {
            Vector2 cell = mouseToGrid.ConvertToGridPosition(position);
            return GetRoomViewFromGrid((int)cell.x, (int)cell.y);
        }

        /// <summary>
        /// The player can no longer pan the camera nor tap the grid (a tutorial step holds the
        /// view).
        /// </summary>
        public void LockNavigation()
        {
            IsNavigationLocked = true;
            if (_camera != null)
            {
                _camera.DisableMovement();
            }
            mouseToGrid.UnsubscribeToEvents();
        }

        public void UnlockNavigation()
        {
            IsNavigationLocked = false;
            if (_camera != null)
            {
                _camera.EnableMovement();
            }
            mouseToGrid.SubscribeToEvents();
        }

        public void EnterRoomInfoMode(RoomModel room)
        {
            SelectedRoom = room;
            statesController.ChangeState("RoomInfo");
        }

        public void EnterBattleMode()
        {
            statesController.ChangeState("Battle");
        }

        public void EnterManagementMode()
        {
            statesController.ChangeState("Management");
        }

        /// <summary>
        /// Highlights the warehouses, the rooms the attackers plunder.
        /// </summary>
        public void SelectWarehouses()
        {
            if (Model == null || _roomController == null)
            {
                return;
            }
            foreach (RoomModel room in Model)
            {
                if (room.Template == null || room.Template.type != "warehouse")
                {
                    continue;
                }
                RoomView view = _roomController.FindView(room);
                if (view != null)
                {
                    view.ToggleHighlight(true);
                }
            }
        }

        public void MoveToLeftSpawnPoint(CharacterView view)
        {
            MoveTo(view, leftDeployArea);
        }

        public void MoveToRightSpawnPoint(CharacterView view)
        {
            MoveTo(view, rightDeployArea);
        }

        private void MoveTo(CharacterView view, Transform spawnPoint)
        {
            if (view == null || spawnPoint == null)
            {
                return;
            }
            if (view.MovementController != null)
            {
                view.MovementController.Teleport(spawnPoint.position, Quaternion.identity);
            }
            else
            {
                view.transform.position = spawnPoint.position;
            }
        }
    }
}
