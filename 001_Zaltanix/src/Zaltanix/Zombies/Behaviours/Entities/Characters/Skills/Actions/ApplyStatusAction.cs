/*
 * Applies a configured status effect to the skill's target. OnStart reads the duration from the
 * owner skill's first value into StatusDuration, and the first OnUpdate applies the effect and
 * succeeds in the same tick.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Views.Characters;
using UnityEngine;

namespace Zaltanix.Zombies.Behaviours.Entities.Characters.Skills.Actions
{
    public class ApplyStatusAction : Action
    {
        public SharedAIEntityController OwnerEntity;
        public SharedAIEntityController SkillTargeteableEntity;
        public SharedFloat StatusDuration;
        public StatusEffectLogic.EState Status;

        public override void OnStart()
        {
            StatusDuration.Value = OwnerEntity.Value.Skill.Values[0].FinalValue;
            base.OnStart();
        }

        public override TaskStatus OnUpdate()
        {
            SkillTargeteableEntity.Value.OwnerTargeteable.StatusEffect.Apply(Status, StatusDuration.Value);
            return TaskStatus.Success;
        }
    }
}
