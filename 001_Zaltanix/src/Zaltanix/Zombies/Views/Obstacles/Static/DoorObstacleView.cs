using System.Collections.Generic;
using Zaltanix.Zombies.Behaviours;
using Zaltanix.Zombies.Controllers.Obstacles;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Obstacles;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Utils.Behaviours;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Views.Obstacles.Static
{
    /// <summary>
    /// A door between rooms. Its health is the sum of its rooms' walls (NeighborRooms); attackers
    /// must break it to go in, and when it falls the controller frees it. In management a worker
    /// of its side opens it to pass.
    /// </summary>
    public class DoorObstacleView : ObstacleView, ITargeteable
    {
        [Inject] private DoorObstaclesController _doorObstaclesController;

        [Header("References")]
        public Animation animationController;
        public string openAnimation = "Open";

        private readonly List<RoomModel> _neighborRooms = new List<RoomModel>();

        public IList<RoomModel> NeighborRooms
        {
            get { return _neighborRooms; }
        }

        public Vector3 Position => transform.position;
        public HealthLogic Health { get; private set; }
        public StatusEffectLogic StatusEffect { get; private set; }
        public Faction Faction => Model.Faction;
        public bool IsVisible { get; private set; }
        public int RoomGridX { get; private set; }
        public int RoomGridY { get; private set; }
        public ETargeteableType TargeteableType => ETargeteableType.DOOR;
        public AIEntityController AiController { get; private set; }

        /// <summary>
        /// The door starts with no rooms; the controller adds them after showing it.
        /// </summary>
        protected override void Show(Obstacle model)
        {
            _neighborRooms.Clear();
            if (Health == null)
            {
                Health = GetComponentInChildren<HealthLogic>(true);
            }
            if (StatusEffect == null)
            {
                StatusEffect = GetComponentInChildren<StatusEffectLogic>(true);
            }
            if (AiController == null)
            {
                AiController = GetComponentInChildren<AIEntityController>(true);
            }
            if (AiController != null)
            {
                AiController.Initialize(this, null);
            }
            if (Health != null)
            {
                Health.Initialize(model.MaxHealth, 0, null, OnReceiveDamage, OnDeath, false);
            }
            IsVisible = true;
        }

        public override void Clean()
        {
            _neighborRooms.Clear();
            if (Health != null)
            {
                Health.Clean();
            }
            base.Clean();
        }

        /// <summary>
        /// The first room added gives the door its grid position.
        /// </summary>
        public void AddRoom(RoomModel room)
        {
            if (_neighborRooms.Contains(room))
            {
                return;
            }
            if (_neighborRooms.Count == 0)
            {
                RoomGridX = room.X;
                RoomGridY = room.Y;
            }
            _neighborRooms.Add(room);
        }

        public override void OnAction(string action)
        {
            if (action == "Management" && animationController != null)
            {
                animationController.Play(openAnimation);
            }
        }

        private void OnReceiveDamage(Transform source)
        {
        }

        private void OnDeath()
        {
            IsVisible = false;
            _doorObstaclesController.DoorDestroyed(this);
        }
    }
}
