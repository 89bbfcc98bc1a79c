/*
 * Orders the owner's squad controller to move its character to the grid cell its skill targets,
 * and succeeds at once without waiting for the move to finish.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace Zaltanix.Zombies.Behaviours.Entities.Characters.Skills.Actions
{
    public class MoveToAction : Action
    {
        public SharedAIEntityController OwnerEntity;
        public override TaskStatus OnUpdate()
        {
            int x = OwnerEntity.Value.Skill.GridTargetingX;
            int y = OwnerEntity.Value.Skill.GridTargetingY;
            OwnerEntity.Value.CharView.SquadController.MoveCharacterToPositionInGrid(OwnerEntity.Value.CharView, x, y);
            return TaskStatus.Success;
        }
    }
}
