/*
 * Manages room views in pools keyed by template id. A room is shown from the pool for its template
 * and is found again by matching model Id within that pool. The controller tracks one highlighted
 * room and builds test templates and dynamic models. It checks upgrades through the buildings
 * controller and passes faction-relation questions to FactionsSystem. SetViewAsEditable strips a
 * shown room of its static obstacles and improvement views.
 */
using UnityEngine;
using Zenject;
using zaltanix.buildings;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Game;
using Zaltanix.Zombies.Controllers.Obstacles;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Views.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Sectors;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;

namespace Zaltanix.Zombies.Controllers.Rooms
{
    public class RoomController : PooledByTypeController
    {
        [Inject]
        protected SectorController SectorController;

        [Inject]
        public DoorObstaclesController DoorObstaclesController;
        [Inject(Id = "player")]
        private Faction _playerFaction;

        [Inject]
        protected BuildingsController _buildingsController;

        [Inject]
        protected GameStaticModel _gameStaticModel;

        [Inject]
        protected IWarehouse<RoomImprovement> _roomImprovementsWarehouse;

        [Inject]
        private RoomImprovementsController _roomImprovementController;

        [Inject]
        private FactionsSystem _factionsSystem;

        public int time;

        [Header("Parameters")]
        public Vector2 SectorDimensions;
        public float ColliderZOffset;

        private Zaltanix.Zombies.Views.Rooms.RoomView _highligtedRoom;
        private int _placeholderCount;

        /// <summary>
        /// Searches each type pool in order and stops at the first view whose model Id matches, so
        /// if two pools held the same id the earlier pool wins. It then defers to the model
        /// overload.
        /// </summary>
        public void Highlight(string id, bool toggle)
        {
            if (_highligtedRoom != null)
            {
                _highligtedRoom.ToggleHighlight(false);
            }

            RoomView view = null;
            foreach (PooledByTypeNode pool in Pools)
            {
                view = pool.Pool.Find<RoomModel, RoomView>((viewModel) => { return viewModel.Id == id; });
                if (view != null)
                {
                    break;
                }
            }

            if (view != null)
            {
                Highlight(view.Model, toggle);
            }
        }

        /// <summary>
        /// Keeps at most one highlight: the previous one is switched off first, and the field keeps
        /// the view only when toggle is true, so Highlight(room, false) turns it off and forgets
        /// it. A null room just clears the old highlight.
        /// </summary>
        public void Highlight(RoomModel room, bool toggle)
        {
            if (_highligtedRoom != null)
            {
                _highligtedRoom.ToggleHighlight(false);
            }

            if (room == null)
            {
                return;
            }

            RoomView view = FindView(room);

            if (view != null)
            {
                view.ToggleHighlight(toggle);
                _highligtedRoom = toggle ? view : null;
            }
        }

        /// <summary>
        /// Turns the highlight off on screen but keeps the reference, so the next Highlight call
        /// switches it off again.
        /// </summary>
        public void DisableHighlight()
        {
            if (_highligtedRoom != null)
            {
                _highligtedRoom.ToggleHighlight(false);
            }
        }

        /// <summary>
        /// Names the GameObject after the room Id; the cast returns null if the pooled view is not
        /// a RoomView.
        /// </summary>
        public RoomView Show(RoomModel room, Transform parent)
        {
            IUpdatableView view = base.Show(room.Template.id, room);
            view.GameObject.transform.SetParent(parent);
            view.GameObject.name = room.Id;
            return view as RoomView;
        }

        /// <summary>
        /// Null when no pool exists for the template id or no view in it has the room's Id;
        /// FreeView repeats this lookup and reports either miss as false.
        /// </summary>
        public RoomView FindView(RoomModel room)
        {
            GenericPooledController pool = FindPool(room.Template.id);
            if (pool != null)
            {
                return pool.Find<RoomModel, RoomView>((viewModel) => { return viewModel.Id == room.Id; });
            }
            return null;
        }

        public bool FreeView(RoomModel room)
        {
            GenericPooledController pool = FindPool(room.Template.id);
            if (pool == null)
            {
                return false;
            }

            RoomView view = pool.Find<RoomModel, RoomView>((viewModel) => { return viewModel.Id == room.Id; });
            if (view == null)
            {
                return false;
            }

            pool.FreeView(view);
            return true;
        }

        /// <summary>
        /// The room's model grid is not changed here; only the views and obstacles are released.
        /// </summary>
        public void SetViewAsEditable(RoomView view)
        {
            view.MakeMovable();
            view.FreeAllStaticObstacles();
            for (int i = 0; i < view.RoomImprovementViews.Count; i++)
            {
                _roomImprovementController.FreeView(view.RoomImprovementViews[i]);
            }
        }

        /// <summary>
        /// A template of the type and size, its id made of them.
        /// </summary>
        public RoomStaticModel CreateRoomTemplate(string id, string type, int width, int height)
        {
            // For example, id "a", type "lab" and a 2x3 size give "a_test_room_lab_2_3", with five
            // fixed improvement ids.
            RoomStaticModel model = new RoomStaticModel
            {
                id = id + "_test_room_" + type + "_" + width + "_" + height,
                type = type,
                width = width,
                height = height,
                improvements = new string[] { "improv_01", "improv_02", "improv_03", "improv_04", "improv_05" }
            };

            return model;
        }

        public RoomDynamicModel CreateRoomDynamicModel(string id, int productionLevel, int defenseLevel)
        {
            // The model sits at cell (0,0), and its id gets the suffix "_dm_test_room".
            RoomDynamicModel model = new RoomDynamicModel
            {
                id = id + "_dm_test_room",
                x = 0,
                y = 0
            };

            return model;
        }

        public bool CanBeUpgraded(RoomModel room)
        {
            // Checks the next level, Level + 1, against the building template's level and resource
            // rules; both must pass.
            bool canBeBuiltByLevel = _buildingsController.CanBeBuiltByLevel(room.Building.Template.id, room.Level + 1);
            bool canBeBuiltByResources = _buildingsController.CanBeBuiltByResources(room.Building.Template.id, room.Level + 1);
            return canBeBuiltByLevel && canBeBuiltByResources;
        }

        public virtual void UpdateTime(int time)
        {
            this.time = time;
        }

        /// <summary>
        /// These three pass the room as the first party to FactionsSystem.
        /// </summary>
        public bool IsFriend(RoomModel model, IFactionRelated other)
        {
            return _factionsSystem.IsFriend(model, other);
        }

        public bool IsNeutral(RoomModel model, IFactionRelated other)
        {
            return _factionsSystem.IsNeutral(model, other);
        }

        public bool IsEnemy(RoomModel model, IFactionRelated other)
        {
            return _factionsSystem.IsEnemy(model, other);
        }

    }
}
