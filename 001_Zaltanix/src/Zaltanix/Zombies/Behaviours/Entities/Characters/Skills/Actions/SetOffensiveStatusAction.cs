/*
 * Turns on an offensive status for the owner when the task starts. The skill's first value sets
 * the status duration, and its second sets the skill duration unless IsOneShot, which passes -1
 * instead. Both are written to the shared variables before SetOffensiveStatus receives them.
 */
using Zaltanix.Zombies.Utils.Behaviours;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Zaltanix.Zombies.Behaviours.Entities.Characters.Skills.Actions
{
    public class SetOffensiveStatusAction : Action
    {
        public SharedAIEntityController OwnerEntity;
        public SharedFloat StatusDuration;
        public SharedFloat SkillDuration;
        public StatusEffectLogic.EState Status;
        public bool IsOneShot;
        public SharedBool DebugEnabled;

        public override void OnStart()
        {
            StatusDuration.Value = OwnerEntity.Value.Skill.Values[0].FinalValue;
            SkillDuration.Value = IsOneShot ? -1f : OwnerEntity.Value.Skill.Values[1].FinalValue;
            OwnerEntity.Value.SetOffensiveStatus(Status, SkillDuration.Value, StatusDuration.Value);
            if (DebugEnabled.Value)
                Debug.Log($"{OwnerEntity.Value.name}: Enabling offensive status {Status} for {SkillDuration.Value} seconds. Status duration: {StatusDuration.Value}");
            base.OnStart();
        }
    }
}
