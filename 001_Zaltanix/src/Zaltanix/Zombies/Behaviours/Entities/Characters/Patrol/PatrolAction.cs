/*
 * Walks a character round a looped list of points. Each start sends it, through its squad
 * controller, to the point after the current index, and OnUpdate reports Success once movement has
 * stopped and locomotion is idle.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Views.Characters;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Zombies.Behaviours.Entities.Characters.Patrol
{
    public class PatrolAction : Action
    {
        public SharedGameObject TargetGameObject;
        public SharedPath PatrolPath;

        private List<Vector3> _path;
        private int _patrolCurrentIndex;
        private CharacterView _characterView;

        public override void OnStart()
        {
            // The view and index are set only on the first start, so later starts continue the
            // loop rather than restarting from the beginning.
            if (_characterView == null)
            {
                _characterView = TargetGameObject.Value.GetComponent<CharacterView>();
                _patrolCurrentIndex = 0;
            }

            MoveToNextPatrolPoint();
        }

        private int GetNextPatrolPoint()
        {
            // Wraps to the start: with 4 points, index 3 moves on to 0. The first start, with
            // index 0, therefore goes to point 1.
            return (_patrolCurrentIndex + 1) % PatrolPath.Value.Count;
        }

        /// <summary>
        /// Moves the character to next patrol point in the list.
        /// </summary>
        private void MoveToNextPatrolPoint()
        {
            _patrolCurrentIndex = GetNextPatrolPoint();
            MoveToCurrentPatrolPoint();
        }

        private void MoveToCurrentPatrolPoint()
        {
            _characterView.SquadController.MoveCharacterToRoomPosition(_characterView, PatrolPath.Value[_patrolCurrentIndex]);
        }

        public override TaskStatus OnUpdate()
        {
            if (_characterView.MovementController.IsOnMovement)
            {
                return TaskStatus.Running;
            }
            
            if (_characterView.MovementController.Locomotion.State == Utils.Behaviours.AdvancedLocomotion.EState.Idle)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Running;
        }
    }
}
