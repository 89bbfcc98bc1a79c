/*
 * Behavior Designer action that performs one attack. It invokes the callback that
 * AIEntityController.InitializeAttack handed over, passing the target's transform, and succeeds;
 * without a callback it fails.
 */
using System;
using Zaltanix.Zombies.Behaviours.Entities.Characters.Patrol;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Zaltanix.Zombies.Behaviours.Entities.Characters.Attack
{
    public class AttackEntityAction : BehaviorDesigner.Runtime.Tasks.Action
    {
        public SharedAIEntityController OwnerEntity;
        public SharedAIEntityController TargeteableEntity;
        public SharedFloat AttackTimer;
        /// <summary>
        /// When set, starting this task marks the owner as waiting for a projectile; the owner's
        /// ToggleAttack(false) clears that mark.
        /// </summary>
        public bool MustWaitForProjectile;
        public SharedBool DebugEnabled;

        private Action<Transform> _onAttack;
        
        public void SetOnAttackAction(Action<Transform> onAttack)
        {
            _onAttack = onAttack;
        }

        public override void OnStart()
        {
            if (_onAttack == null)
            {
                Debug.LogError("_onAttack action is null! This must be configured with SetOnAttackAction");
            }

            if (MustWaitForProjectile)
            {
                OwnerEntity.Value.IsSkillWaitingForProjectile = true;
            }
            
            base.OnStart();
        }

        public override TaskStatus OnUpdate()
        {
            if (_onAttack != null)
            {
                if (DebugEnabled.Value)
                {
                    Debug.Log(OwnerEntity.Value.name + ": attacking at " + TargeteableEntity.Value.name + " at AttackTimer " + AttackTimer.Value);
                }
            
                // Reads TargeteableEntity.Value unchecked, so a target must be set when this runs.
                _onAttack(TargeteableEntity.Value.transform);
                // The animation trigger fires only once AttackTimer is above zero; StartAttack and
                // InitializeAttack reset it to 0.
                if (AttackTimer.Value > 0)
                {
                    OwnerEntity.Value.SetAttackAnimTrigger();
                }
                return TaskStatus.Success;
            }

            // Failing instead of succeeding makes the tree branch fail when no callback was
            // configured.
            return TaskStatus.Failure;
        }
    }
}
