/*
 * Succeeds while the target object's MovementController reports a locomotion state other than
 * Idle, and fails when it is Idle. The controller is looked up on the first start and kept for
 * later runs.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Zaltanix.Zombies.Controllers.Characters;
using UnityEngine;

namespace Zaltanix.Zombies.Behaviours.Entities.Characters
{
    public class IsEntityMovingConditional : Conditional
    {
        public SharedGameObject TargetGameObject;

        private MovementController _movementController = null;

        public override void OnStart()
        {
            if (_movementController == null) _movementController = TargetGameObject.Value.GetComponent<MovementController>();
            base.OnStart();
        }

        public override TaskStatus OnUpdate()
        {
            if (_movementController.Locomotion.State == Utils.Behaviours.AdvancedLocomotion.EState.Idle)
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }
    }
}
