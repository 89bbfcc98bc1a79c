/*
 * Holds a behaviour tree branch for a fixed time. OnStart reads the owner skill's second value
 * into SkillDuration and resets the clock, and OnUpdate reports Running until that many seconds of
 * frame time have passed.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Zaltanix.Zombies.Behaviours.Entities.Characters.Attack
{
    public class AttackIntervalAction : Action
    {
        public SharedAIEntityController OwnerEntity;
        public SharedFloat SkillDuration;

        public float CurrentTime = 0;

        public override void OnStart()
        {
            SkillDuration.Value = OwnerEntity.Value.Skill.Values[1].FinalValue;
            CurrentTime = 0;
            base.OnStart();
        }

        public override TaskStatus OnUpdate()
        {
            CurrentTime += Time.deltaTime;

            if (CurrentTime < SkillDuration.Value)
            {
                return TaskStatus.Running;
            }
            return TaskStatus.Success;
        }
    }
}
