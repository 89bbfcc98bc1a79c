/*
 * Drives one character's movement through its AdvancedLocomotion component: moves along paths or
 * to points, following and attacking targets, stopping, teleporting, patrolling and animator
 * settings. The last destination is kept in _lastTargetPosition, with Vector3.zero meaning none,
 * so the squad controller can send the character back there after an attack. Initialize must run
 * before any other member, since it sets Locomotion and the view the other methods read. Most
 * commands return early while IsActive is false.
 */
using System.Collections.Generic;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Squads;
using Zaltanix.Zombies.Model.Characters;
using zaltanix.core.model.character;
using Zaltanix.Zombies.Model.Pathfinder;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Views.Characters;
using Zaltanix.Zombies.Views.Obstacles.Static;
using Zaltanix.Zombies.Views.Rooms;
using UnityEngine;
using Zenject;
using Debug = UnityEngine.Debug;

namespace Zaltanix.Zombies.Controllers.Characters
{
	[RequireComponent(typeof(AdvancedLocomotion))]
	public class MovementController : MonoBehaviour
	{
		#region Injects
		[Inject] 
		private SquadController _squadController;
		
		[Inject] 
		private RoomController _roomController;
		#endregion

		public AdvancedLocomotion Locomotion { get; private set; }

		private CharacterView _characterView;

		private Vector3 _currentTargetPosition;
		
		private Vector3 _finalPivotPosition;
		
		private float _cachedPreRunThreshold;
		private float _cachedPostRunThreshold;

        public bool WaitingForSeeker { get; private set; }

        private int _pathLength;
        private int _traveledNodesCount;
        public bool Patrolling { get; private set; }
        public bool MustPatrol { get; private set; }

		public bool IsOnMovement
		{
			// A character that has asked for a path but not yet received it still counts as
			// moving.
			get { return Locomotion.CurrentSpeed > 0f || WaitingForSeeker; }
		}
		
		public bool IsTargetReached
		{
			// Reached means stopped with no remembered destination, which Stop with
			// cleanTargetPosition true clears; a destination at the world origin cannot be told
			// from none.
			get { return !IsOnMovement && _lastTargetPosition == Vector3.zero; }
		}

		private Vector3 _lastTargetPosition;

		public bool IsActive { get; private set; }
		public bool IsFollowingTarget { get; private set; }

		
		private INodeType _lastNodeType;
		private Transform cachedTransform; // Cache the component
		private float _colliderMiddleHeight;

		public void Initialize(CharacterView view)
		{
			Locomotion = gameObject.GetComponent<AdvancedLocomotion>();
			Locomotion.Initialize(view);
			
			_lastNodeType = INodeType.Max;
			_characterView = view;
			cachedTransform = transform;
			Patrolling = false;
			MustPatrol = false;
			IsActive = true;
			IsFollowingTarget = false;
			// Collider centre height used by GetNextDoorInPath to raise its rays; read from the
			// view's core collider, while GetColliderHeight reads the locomotion's collider.
			_colliderMiddleHeight = view.CoreCollider.center.y;
		}

		public float GetColliderHeight()
		{
			return Locomotion.character.center.y;
		}
		
		
		public void Move(List<Vector3> path)
		{
			WaitingForSeeker = false;
			
			if (_characterView.Model.IsDead || !IsActive)
			{
				Debug.LogWarning(name + ": Trying to move a dead or not active character!");
				return;
			}

			// Non-worker characters ignore new paths while attacking, unless the attack is still
			// in its pre-attack stage.
			if (_characterView.Model.Role != CharacterStaticModel.ERole.Worker &&
			    _characterView.AiController.IsAttacking && !_characterView.AiController.IsPreAttacking()) return;
				
				
			Locomotion.MoveThrough(path.ToArray());
			
			// While following a target the earlier destination is kept, so ResumeAfterAttack can
			// return the character to it.
			if (!IsFollowingTarget)
				_lastTargetPosition = path[path.Count - 1];
		}
		
		public void Move(Vector3 position)
		{
			WaitingForSeeker = false;
			if (_characterView.Model.IsDead || !IsActive)
			{
				return;
			}
			
			Locomotion.MoveTo(position);

			_lastTargetPosition = position;
		}
		
		public void SetAsWaitingForPath()
		{
			WaitingForSeeker = true;
		}

		public void ToggleMovementLogic(bool toggle, bool cleanLastPos = true)
		{
			// Stops only on a change from active to inactive; switching off an already inactive
			// controller just keeps it off.
			if (IsActive && !toggle)
				Stop(cleanLastPos);
				
			IsActive = toggle;
		}

		public void ToggleAnimatorSpeed(bool toggle)
		{
			Locomotion.animator.speed = toggle ? 1 : 0;
		}

        public void Stop(bool cleanTargetPosition = true)
        {
            Locomotion.Stop();

            if (cleanTargetPosition)
            {
                _lastTargetPosition = Vector3.zero;
            }
        }
		
		public void FollowTarget(Transform t)
		{
			if (!IsActive) return;
			
			IsFollowingTarget = true;
			Locomotion.Follow(t);
			// Besides the locomotion follow, the squad controller is asked to move the character
			// to the target's room position.
			_squadController.MoveCharacterToRoomPosition(_characterView, t.position);
		}

        public void ResumeAfterAttack()
        {
            if (!IsActive)
            {
                Debug.LogError("Resuming after attack but movement isn't active!");
                return;
            }

            IsFollowingTarget = false;
            
            if (_lastTargetPosition != Vector3.zero)
            {
                _squadController.MoveCharacterToPosition(_characterView, _lastTargetPosition);
            }
            else
            {
	            Debug.LogWarning("Resuming after attack but _lastTargetPosition is zero! Check if this is intended");
            }
        }

		public void OnAttack(Transform t)
		{
			if (!IsActive)
			{
				return;
			}

			Locomotion.Attack(t);
		}

		public void OnDeath()
		{
			// Restores normal animator speed so the death animation plays even if
			// ToggleAnimatorSpeed(false) had frozen it.
			ToggleAnimatorSpeed(true);
			Locomotion.OnDeath();
		}

		public void OnSkillToggle(bool toggle)
		{
			Locomotion.animator.SetBool("SkillToggle", toggle);
		}

		public void SerAnimator(Animator anim)
		{
			Locomotion.animator = anim;
			// Clears the toggles on the new animator so it does not start in an attack, stun or
			// skill state.
			Locomotion.animator.SetBool("AttackToggle", false);
			Locomotion.animator.SetBool("StunToggle", false);
			Locomotion.animator.SetBool("SkillToggle", false);
		}

		public Animator GetAnimator()
		{
			return Locomotion.animator;
		}
		
		public void LookAt(Vector3 lookAtPosition)
		{
			if (!IsActive)
			{
				return;
			}
			
			Vector3 normalizedDir = (lookAtPosition - cachedTransform.position).normalized;
			const float speed = .15f;
			// Turns the character by issuing a tiny move 0.15 units toward the point; from (0,0,0)
			// looking at (10,0,0) the move goes to (0.15,0,0).
			Locomotion.MoveTo(cachedTransform.position + normalizedDir * speed);
		}

        public void Teleport(Vector3 pos, Quaternion localRot)
        {
	        Stop();
            
            cachedTransform.position = pos;
            cachedTransform.localRotation = localRot;
            // Keeping the new spot as last target means IsTargetReached stays false after a
            // teleport, unless pos is the origin.
            _lastTargetPosition = pos;    
            
            Locomotion.Teleport(pos);
        }

        public DoorObstacleView GetNextDoorInPath(int nodePathLenght = -1)
		{
			List<Vector3> nodePath = Locomotion.GetCurrentPathLeft();
			
			if (nodePath == null)
			{
				return null;
			}

            // -1 or a length past the end means the whole remaining path; with 5 nodes and 8
            // requested, 5 segments are checked.
            if (nodePathLenght == -1 || nodePathLenght >= nodePath.Count)
			{
				nodePathLenght = nodePath.Count;
			}

            var posBefore = this.transform.position;

			// Only the start point is set to the door plane depth; later segment ends keep their
			// path node depth.
			posBefore.z = _roomController.DoorObstaclesController.DoorZAxisOffset;
			posBefore.y += _colliderMiddleHeight;

			for (int i = 0; i < nodePathLenght; i++)
			{
				Vector3 position = nodePath[i];
				
				position.y += _colliderMiddleHeight;

				// Each segment from the previous point to the next node is raycast against the
				// DoorObstacle layer only, and the first hit carrying CoreColliderLogic gives the
				// door.
				if (Physics.Raycast(posBefore, position - posBefore, out RaycastHit hit, Vector3.Distance(position, posBefore), 1 << LayerMask.NameToLayer("DoorObstacle")))
				{
					CoreColliderLogic coreColliderLogic = hit.transform.GetComponent<CoreColliderLogic>();
					
					if(coreColliderLogic == null)
						continue;
                    
					return coreColliderLogic.BaseViewObject.GetComponent<DoorObstacleView>();
				}

				posBefore = position;
			}
			
			return null;
		}

		public void SetAsPatrolling()
		{
			Patrolling = true;
			// MustPatrol stays true once set; EndPatrol clears only Patrolling.
			if (!MustPatrol) MustPatrol = true;
			Locomotion.IsPatrolling = true;
		}

		public void EndPatrol()
		{
			Patrolling = false;
			Locomotion.IsPatrolling = false;
		}
	}
}
