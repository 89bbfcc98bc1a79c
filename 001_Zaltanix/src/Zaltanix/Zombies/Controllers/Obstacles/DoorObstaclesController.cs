/*
 * Creates pooled door obstacles between rooms and keeps their maximum health equal to the walls HP
 * of the rooms they touch. CreateDoorObstacle sets health from the first room, AddRoomReferences
 * adds each further room, and UpdateRoomReferences recomputes the sum over all neighbor rooms.
 * When a door is destroyed during the Battle state, every neighbor room is entered through the
 * battle controller before the view returns to the pool. Faction checks are passed to the factions
 * system.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Obstacles;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Views.Obstacles;
using Zaltanix.Zombies.Views.Obstacles.Static;
using Zaltanix.Zombies.Views.Rooms;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Controllers.Obstacles
{
    public class DoorObstaclesController : PooledController<Obstacle, DoorObstacleView>
    {
        public float DoorYAxisOffset;
        public float DoorZAxisOffset;

        /// <summary>
        /// Source of door ids "0", "1" and so on; reset to zero in Initialize, so ids repeat after
        /// re-initialization.
        /// </summary>
        private int _doorCounter; 
        
        [Inject]
        protected BaseCampController _baseCampController;

        [Inject]
        private BattleController _battleController;
        
        [Inject]
        FactionsSystem _factionsSystem;
        

        public override void Initialize()
        {
            _doorCounter = 0;
            base.Initialize();
        }
        
        public DoorObstacleView CreateDoorObstacle(Vector3 position, RoomView roomView)
        {
	        
            Obstacle obstacle = new Obstacle()
            {
                Id = _doorCounter.ToString(),
                MaxHealth = GetCurrentRoomWallsHp(roomView),
                Type = EObstacleType.Door.ToString(),
                Faction = roomView.Model.Faction
            };

            // Shown under the room, then reparented to the pool's parent so it is no longer a
            // child of that room.
            DoorObstacleView doorObstacleView = base.Show(obstacle, roomView.transform);
	        doorObstacleView.AddRoom(roomView.Model);
	        
	        position.y += DoorYAxisOffset;
            // Offsets apply to the given point: (4,0,0) with Y offset 1 and Z offset -2 gives
            // (4,1,-2).
            position.z += DoorZAxisOffset;

			doorObstacleView.transform.SetParent(pool.pooledParent);

			doorObstacleView.transform.position = position;
            
            _doorCounter++;

            return doorObstacleView;
        }

        public void AddRoomReferences(DoorObstacleView view, RoomView roomView)
        {
            var hp = GetCurrentRoomWallsHp(roomView);
            // Model health and HealthLogic, when that component exists, are both raised by the new
            // room's walls HP.
            view.Model.MaxHealth += hp;
            view.AddRoom(roomView.Model);
            
            HealthLogic healthLogic = view.GetComponent<HealthLogic>();
            if (healthLogic != null)
            {
	            healthLogic.IncreaseMaximumHealth(hp);
            }
        }
        
        public void UpdateRoomReferences(DoorObstacleView view)
        {
	        var hp = 0;
	        
	        for (int i = 0; i < view.NeighborRooms.Count; i++)
	        {
		        hp += GetCurrentRoomWallsHp(view.NeighborRooms[i]);
	        }
            
            // Overwrites rather than adds: rooms with 100 and 150 walls HP give 250.
            view.Model.MaxHealth = hp;
            
            HealthLogic healthLogic = view.GetComponent<HealthLogic>();
            if (healthLogic != null)
            {
            	healthLogic.UpdateMaximunHealth(hp);
            }
        }

        private int GetCurrentRoomWallsHp(RoomView roomView)
        {
            return GetCurrentRoomWallsHp(roomView.Model);
        }
        
        private int GetCurrentRoomWallsHp(RoomModel room)
        {
	        int wallsHp = 0;
	        
			for (int i = 0; i < room.Improvements.Length; i++)
			{
				if (room.Improvements[i] == null)
					continue;

				if (room.Improvements[i].TemplateId.Equals("walls"))
				{
					int index = room.Improvements[i].Level;
					int maxLevels = room.Improvements[i].Template.hp.Length;

					// Levels past the table use its last entry: level 5 with three hp entries
					// reads index 2.
					index = Mathf.Min(index, maxLevels - 1);

					// A room with no walls improvement gives 0; with several, the last one in the
					// array wins.
					wallsHp = room.Improvements[i].Template.hp[index];
				}
			}

			return wallsHp;
        }

        public void DoorDestroyed(DoorObstacleView view)
        {
            // Outside the Battle state the door is only freed.
            if (_baseCampController.View.statesController.CurrentStateId == "Battle")
            {
                for (int i = 0; i < view.NeighborRooms.Count; i++)
                {
	                _battleController.EnterRoom(view.NeighborRooms[i]);
                }
            }
            
            base.FreeView(view);
        }
        
        public bool IsFriend(Obstacle model, IFactionRelated other)
        {
            return _factionsSystem.IsFriend(model, other);
        }
        
        public bool IsNeutral(Obstacle model, IFactionRelated other)
        {
            return _factionsSystem.IsNeutral(model, other);
        }
        
        public bool IsEnemy(Obstacle model, IFactionRelated other)
        {
            return _factionsSystem.IsEnemy(model, other);
        }

    }
}
