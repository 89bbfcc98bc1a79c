using System.Collections.Generic;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Utils.Input;
using Zaltanix.Zombies.Views.Obstacles.Static;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Views.Rooms
{
    /// <summary>
    /// A room of the base camp: its grid of improvement cells (mouseToGrid, origin at the room's
    /// lower left cell), the views of its improvements, its highlight, the fog of war that hides it
    /// from an attacker until scouted, and the countdown of a building in progress.
    /// </summary>
    public class RoomView : View<RoomModel>
    {
        [Inject] protected RoomController _roomController;
        [Inject] protected RoomImprovementsController _roomImprovementsController;
        [Inject(Id = "player")] private Faction _playerFaction;
        [Inject(Optional = true)] private RoomBuildingInfoController _buildingInfoController;

        [Header("References")]
        public MouseToGrid mouseToGrid;
        public GameObject highlight;
        public GameObject fogOfWar;
        public GameObject buildingInProgress;

        [Header("Improvement heights, as a fraction of a cell")]
        public float groundHeight = 0f;
        public float ceilingHeight = 0.75f;

        private readonly List<RoomImprovementView> _roomImprovementViews = new List<RoomImprovementView>();

        public List<RoomImprovementView> RoomImprovementViews
        {
            get { return _roomImprovementViews; }
        }

        public bool IsHighlighted { get; private set; }
        public bool IsSelected { get; private set; }
        public bool IsMovable { get; private set; }
        public bool IsFogOfWarEnabled { get; private set; }

        /// <summary>
        /// Seconds left of the building in progress; 0 when nothing is being built.
        /// </summary>
        public float BuildingRemainingTime { get; private set; }

        /// <summary>
        /// Shows the room still, unhighlighted, with its improvements; the fog of war covers a room
        /// that is not the player's.
        /// </summary>
        protected override void Show(RoomModel model)
        {
            IsMovable = false;
            ToggleHighlight(false);
            if (mouseToGrid != null)
            {
                mouseToGrid.width = model.Width;
                mouseToGrid.height = model.Height;
                // The room's grid takes taps only while its improvements are edited.
                if (mouseToGrid.gameObject != gameObject)
                {
                    mouseToGrid.gameObject.SetActive(false);
                }
            }
            ToggleFogOfWar(model.Faction != null && model.Faction != _playerFaction);
            BuildingRemainingTime = 0;
            if (buildingInProgress != null)
            {
                buildingInProgress.SetActive(false);
            }
            FreeBuildingInfo();
            RefreshImprovements();
        }

        public override void Clean()
        {
            FreeBuildingInfo();
            FreeImprovementViews();
            IsSelected = false;
            base.Clean();
        }

        #region Grid

        /// <summary>
        /// World position of a ground improvement standing in the given cell of the room.
        /// </summary>
        public Vector3 GridToGroundPosition(Vector2 gridPosition)
        {
            return CellPosition(gridPosition, groundHeight);
        }

        /// <summary>
        /// World position of a ceiling improvement hanging in the given cell of the room.
        /// </summary>
        public Vector3 GridToCeilingPosition(Vector2 gridPosition)
        {
            return CellPosition(gridPosition, ceilingHeight);
        }

        private Vector3 CellPosition(Vector2 gridPosition, float height)
        {
            Vector3 position = mouseToGrid.ConvertToWorldPosition(gridPosition);
            position.x += mouseToGrid.cellWidth * 0.5f;
            position.y += mouseToGrid.cellHeight * height;
            return position;
        }

        /// <summary>
        /// The first free cell of the row where improvements of that position go (the bottom row
        /// for the ground, the top row for the ceiling), or (-1, -1) when the row is full.
        /// </summary>
        public Vector2 GetAvailableImprovementPositionInGrid(RoomImprovement.EPosition position)
        {
            int y = position == RoomImprovement.EPosition.Ceiling ? Model.Height - 1 : 0;
            for (int x = 0; x < Model.Width; x++)
            {
                if (Model.GetImprovement(x, y) == null)
                {
                    return new Vector2(x, y);
                }
            }
            return new Vector2(-1, -1);
        }

        #endregion

        #region Improvements

        /// <summary>
        /// Shows a new improvement of this room, not yet placed in the room's model.
        /// </summary>
        public RoomImprovementView ShowImprovement(RoomImprovementStaticModel template, RoomImprovementDynamicModel data)
        {
            RoomImprovement improvement = RoomImprovement.Create(template, data);
            improvement.Faction = Model.Faction;
            return ShowImprovement(improvement);
        }

        private RoomImprovementView ShowImprovement(RoomImprovement improvement)
        {
            var view = _roomImprovementsController.Show(improvement.Template.id, improvement) as RoomImprovementView;
            if (view == null)
            {
                Debug.LogWarning("No view for improvement " + improvement.Template.id + " in room " + Model.Id);
                return null;
            }
            view.transform.SetParent(transform);
            _roomImprovementViews.Add(view);
            return view;
        }

        /// <summary>
        /// Shows again every improvement the room holds, each at its cell.
        /// </summary>
        public void RefreshImprovements()
        {
            FreeImprovementViews();
            if (Model == null)
            {
                return;
            }
            for (int i = 0; i < Model.Improvements.Length; i++)
            {
                RoomImprovement improvement = Model.Improvements[i];
                if (improvement == null)
                {
                    continue;
                }
                if (improvement.Faction == null)
                {
                    improvement.Faction = Model.Faction;
                }
                RoomImprovementView view = ShowImprovement(improvement);
                if (view != null)
                {
                    view.SetPivotPosition(new Vector2(improvement.X, improvement.Y));
                }
            }
        }

        private void FreeImprovementViews()
        {
            for (int i = 0; i < _roomImprovementViews.Count; i++)
            {
                _roomImprovementsController.FreeView(_roomImprovementViews[i]);
            }
            _roomImprovementViews.Clear();
        }

        /// <summary>
        /// What an attacker may hit in the room: the targeteables alive that stand inside its
        /// cells (its characters, its doors) and, with includeDefenses, its improvements.
        /// </summary>
        public List<ITargeteable> GetAliveTargeteablesFromRoom(bool includeDefenses)
        {
            var targets = new List<ITargeteable>();
            MonoBehaviour[] behaviours = FindObjectsOfType<MonoBehaviour>();
            for (int i = 0; i < behaviours.Length; i++)
            {
                var target = behaviours[i] as ITargeteable;
                if (target == null || !behaviours[i].gameObject.activeInHierarchy || targets.Contains(target))
                {
                    continue;
                }
                if (!includeDefenses && target.TargeteableType == ETargeteableType.DEFENSE)
                {
                    continue;
                }
                if (target.Health == null || !target.Health.IsAlive())
                {
                    continue;
                }
                if (IsInside(target.Position))
                {
                    targets.Add(target);
                }
            }
            return targets;
        }

        /// <summary>
        /// Whether a world point falls in one of the room's cells.
        /// </summary>
        public bool IsInside(Vector3 worldPosition)
        {
            Vector2 cell = mouseToGrid.ConvertToGridPosition(worldPosition);
            return cell.x >= 0 && cell.y >= 0 && cell.x < Model.Width && cell.y < Model.Height;
        }

        #endregion

        #region State

        public void ToggleHighlight(bool toggle)
        {
            IsHighlighted = toggle;
            if (highlight != null)
            {
                highlight.SetActive(toggle);
            }
        }

        /// <summary>
        /// The room can be dragged over the base camp's grid; its improvements stay still.
        /// </summary>
        public void MakeMovable()
        {
            IsMovable = true;
            for (int i = 0; i < _roomImprovementViews.Count; i++)
            {
                _roomImprovementViews[i].MakeStatic();
            }
            var dragger = GetComponent<SnappedDragOverGrid>();
            if (dragger != null)
            {
                dragger.enabled = true;
            }
        }

        public void MakeStatic()
        {
            IsMovable = false;
            var dragger = GetComponent<SnappedDragOverGrid>();
            if (dragger != null)
            {
                dragger.enabled = false;
            }
        }

        /// <summary>
        /// A tap on the room: it is highlighted, and in battle its fog stays until it is scouted.
        /// </summary>
        public void OnClicked()
        {
            IsSelected = true;
            _roomController.Highlight(Model, true);
        }

        /// <summary>
        /// Drops the selection: the highlight goes and a selected improvement is let go.
        /// </summary>
        public void Deselect()
        {
            IsSelected = false;
            ToggleHighlight(false);
            for (int i = 0; i < _roomImprovementViews.Count; i++)
            {
                if (_roomImprovementViews[i].IsSelected)
                {
                    _roomImprovementViews[i].Deselect();
                }
            }
        }

        public void ToggleFogOfWar(bool toggle)
        {
            IsFogOfWarEnabled = toggle;
            if (fogOfWar != null)
            {
                fogOfWar.SetActive(toggle);
            }
        }

        public void DisableFogOfWar()
        {
            ToggleFogOfWar(false);
        }

        /// <summary>
        /// Frees the doors standing on this room's walls, so the room can be moved.
        /// </summary>
        public void FreeAllStaticObstacles()
        {
            var doors = _roomController.DoorObstaclesController;
            if (doors == null || doors.pool == null)
            {
                return;
            }
            var toFree = new List<DoorObstacleView>();
            foreach (ObjectPool.PoolElement element in doors.pool.pooledElements)
            {
                if (!element.isUsed || element.sceneObject == null)
                {
                    continue;
                }
                var door = element.sceneObject.GetComponent<DoorObstacleView>();
                if (door != null && door.NeighborRooms.Contains(Model))
                {
                    toFree.Add(door);
                }
            }
            for (int i = 0; i < toFree.Count; i++)
            {
                doors.FreeView(toFree[i]);
            }
        }

        /// <summary>
        /// Starts the countdown of a building (or an upgrade) of the room; its building info (the
        /// time left) shows on the room until the countdown ends.
        /// </summary>
        public void StartBuildingAction(int remainingSeconds)
        {
            BuildingRemainingTime = remainingSeconds;
            if (buildingInProgress != null)
            {
                buildingInProgress.SetActive(remainingSeconds > 0);
            }
            if (remainingSeconds > 0 && _buildingInfoController != null)
            {
                if (_buildingInfoController.pool == null)
                {
                    _buildingInfoController.Initialize();
                }
                if (_buildingInfoController.Find(room => room == Model) == null)
                {
                    _buildingInfoController.Show(Model, transform);
                }
            }
        }

        private void FreeBuildingInfo()
        {
            if (_buildingInfoController != null && _buildingInfoController.pool != null)
            {
                _buildingInfoController.FreeView(Model);
            }
        }

        private void Update()
        {
            if (BuildingRemainingTime <= 0)
            {
                return;
            }
            BuildingRemainingTime -= Time.deltaTime;
            if (BuildingRemainingTime <= 0)
            {
                BuildingRemainingTime = 0;
                if (buildingInProgress != null)
                {
                    buildingInProgress.SetActive(false);
                }
                FreeBuildingInfo();
            }
        }

        #endregion
    }
}
