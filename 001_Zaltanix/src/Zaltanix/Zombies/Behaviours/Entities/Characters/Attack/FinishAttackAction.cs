/*
 * Behavior Designer action that ends the owner's current attack. It fails without a target and
 * succeeds at once if the attack is already off. Otherwise it turns the attack off on the owner
 * and then runs the callback handed over by InitializeAttack.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Zaltanix.Zombies.Behaviours.Entities.Characters.Patrol;
using UnityEngine;

namespace Zaltanix.Zombies.Behaviours.Entities.Characters.Attack
{
    public class FinishAttackAction : BehaviorDesigner.Runtime.Tasks.Action
    {
        public SharedAIEntityController OwnerEntity;
        public SharedAIEntityController TargeteableEntity;
        public SharedFloat AttackTimer;
        public SharedBool DebugEnabled;
        
        private System.Action _onEndAttack;

        public void SetOnEndAttackAction(System.Action onEndAttack)
        {
            _onEndAttack = onEndAttack;
        }

        public override void OnStart()
        {
            if (_onEndAttack == null)
            {
                Debug.LogError("_onEndAttack action is null! This must be configured with SetOnEndAttackAction");
            }
            
            base.OnStart();
        }

        public override TaskStatus OnUpdate()
        {
            if (TargeteableEntity.Value == null)
            {
                return TaskStatus.Failure;
            }

            // If the attack was already toggled off elsewhere, the callback is not run again.
            if (!OwnerEntity.Value.IsAttacking)
            {
                return TaskStatus.Success;
            }

            if (DebugEnabled.Value)
            {
                Debug.Log(OwnerEntity.Value.name + ": finishing attack at " + TargeteableEntity.Value.name + " at AttackTimer " + AttackTimer.Value + ". Calling callback? " + (_onEndAttack != null));
            }
            // Turning the attack off first clears the target and phase flags, so the callback sees
            // the attack already ended.
            OwnerEntity.Value.ToggleAttack(false);
            
            if (_onEndAttack != null)
            {
                _onEndAttack();
            }
            
            return TaskStatus.Success;
        }
    }
}
