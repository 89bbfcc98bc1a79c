/*
 * Keeps an attacker closing in until it is lined up to strike, then hands over to the attack
 * state. While the current target is not a door, every half second it switches to a nearer enemy
 * found by sight and follows it. Whenever the character stands idle, it re-issues the follow.
 * Success needs the two entities' heights within 0.25, the target's z between -3.5 and -1.5 and
 * the horizontal gap within AttackRange. It then clears PreAttacking, sets Attacking and locks the
 * target on the owner.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Zaltanix.Zombies.Controllers.Characters;
using UnityEngine;

namespace Zaltanix.Zombies.Behaviours.Entities.Characters.Attack
{
    public class PreAttackCheckAction : Action
    {
        public SharedAIEntityController OwnerEntity;
        public SharedAIEntityController TargeteableEntity;
        public SharedBool PreAttacking;
        public SharedBool Attacking;
        public SharedFloat AttackRange;
        
        public SharedBool DebugEnabled;

        private Transform _targetEntityTransform;
        private Transform _ownerEntityTransform;
        private MovementController _movementController;
        private SightLogic _sightLogic;

        /// <summary>
        /// Seconds between nearest-enemy checks; _refollowTimer accumulates frame time towards it
        /// and is reset on OnStart and on each switch.
        /// </summary>
        private const float _refollowTargetTimer = 0.5f;
        private float _refollowTimer = 0;

        public override void OnStart()
        {
            _targetEntityTransform = TargeteableEntity.Value.OwnerTargeteable.Health.transform;
            _ownerEntityTransform = OwnerEntity.Value.OwnerTargeteable.Health.transform;
            // Sight and movement are cached across restarts. Only characters get a
            // MovementController, so for other types (traps) it stays null and the follows below are
            // skipped.
            if (_sightLogic == null) _sightLogic = OwnerEntity.Value.EntitySight;
            if (_movementController == null && OwnerEntity.Value.OwnerTargeteable.TargeteableType == Model.Skills.Actions.ETargeteableType.CHARACTER)
            {
                _movementController = OwnerEntity.Value.OwnerTargeteable.Health.GetComponent<MovementController>();
            }
            _refollowTimer = 0;
            base.OnStart();
        }

        public override TaskStatus OnUpdate()
        {
            // Door targets are never swapped out for a nearer enemy.
            if (TargeteableEntity.Value.OwnerTargeteable.TargeteableType != Model.Skills.Actions.ETargeteableType.DOOR)
            {
                _refollowTimer += Time.deltaTime;
                if (_refollowTimer >= _refollowTargetTimer)
                {
                    var target = _sightLogic.GetNearestEnemies(1, OwnerEntity.Value.OwnerTargeteable.Faction);
                    // A switch needs exactly one enemy found, not a door, and different from the
                    // current target. Otherwise the timer stays past the threshold, so the check
                    // repeats every frame until a switch happens.
                    if (target.Count == 1 && target[0].TargeteableType != Model.Skills.Actions.ETargeteableType.DOOR && target[0] != TargeteableEntity.Value.OwnerTargeteable)
                    {
                        if (DebugEnabled.Value)
                        {
                            Debug.Log(OwnerEntity.Value.OwnerTargeteable.AiController.name + " -> Updating to the closest target! " + target[0].AiController.name);
                        }
                        TargeteableEntity.Value = target[0].AiController;
                        _movementController?.FollowTarget(TargeteableEntity.Value.transform);
                        _targetEntityTransform = TargeteableEntity.Value.OwnerTargeteable.Health.transform;
                        _refollowTimer = 0;
                        return TaskStatus.Running;
                    }
                }
            }

            // When the locomotion is idle and not waiting for a seeker, the follow is issued again
            // and this tick reports Running.
            if (_movementController != null && _movementController.Locomotion.State == Utils.Behaviours.AdvancedLocomotion.EState.Idle
                && !_movementController.WaitingForSeeker)
            {
                if (DebugEnabled.Value)
                {
                    Debug.Log(OwnerEntity.Value.OwnerTargeteable.AiController.name + " -> Refollowing target in preattack! " + TargeteableEntity.Value.OwnerTargeteable.AiController.name);
                }
                _movementController.FollowTarget(TargeteableEntity.Value.transform);
                return TaskStatus.Running;
            }

            // The checks below only compare positions; any one out of bounds keeps the task
            // Running until movement brings the entities into line.
            if (Mathf.Abs(_ownerEntityTransform.position.y - _targetEntityTransform.position.y) > 0.25f)
            {
                return TaskStatus.Running;
            }

            if (_targetEntityTransform.position.z > -1.5f || _targetEntityTransform.position.z < -3.5f)
            {
                return TaskStatus.Running;
            }

            // Only the x axis counts against AttackRange: with a range of 1, an owner at x 2 and a
            // target at x 3.2 is still out of reach.
            if (Mathf.Abs(_ownerEntityTransform.position.x - _targetEntityTransform.position.x) > AttackRange.Value)
            {
                return TaskStatus.Running;
            }

            if (DebugEnabled.Value)
            {
                Debug.Log(_ownerEntityTransform.name + ": fixing attack at " + _targetEntityTransform.name + " at distance " + Vector3.Distance(_ownerEntityTransform.position, _targetEntityTransform.position));
            }

            PreAttacking.Value = false;
            Attacking.Value = true;
            OwnerEntity.Value.SetTargetLocked(TargeteableEntity.Value);
            return TaskStatus.Success;
        }
    }
}
