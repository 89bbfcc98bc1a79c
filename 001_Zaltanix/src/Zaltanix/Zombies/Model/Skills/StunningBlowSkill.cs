/*
 * Finds one enemy in the target grid room and stuns it. OnSightLogic runs the same chain of checks
 * as StackeableAttackSkill, with one difference: it tests the enemy's IsVisible flag instead of
 * the fog of war of its room. Picking a target clears IsSkillWaitingForTarget and leaves that
 * enemy as the only entry in targets. CreateActions reads that list, attacks the first entry and
 * applies STUNNED for a duration read from the values.
 */
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Model.Skills.Values;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Views.Characters;
using Zaltanix.Zombies.Views.Obstacles.Static;
using UnityEngine;

namespace Zaltanix.Zombies.Model.Skills
{
    public class StunningBlowSkill : Skill
    {
        public StunningBlowSkill(SkillStaticModel template) : base(template)
        {
            targets = new System.Collections.Generic.List<ITargeteable>();
            // Waiting starts true, so the search begins on the first OnSightLogic call.
            IsSkillWaitingForTarget = true;
        }

        public override void OnSightLogic()
        {
            if (!IsSkillWaitingForTarget)
            {
                return;
            }

            if (!OwnerView.Health.IsAlive())
            {
                // A dead owner stops searching, and nothing here restarts the search.
                IsSkillWaitingForTarget = false;
                return;
            }

            if (OwnerView.AiController.IsAttacking)
            {
                return;
            }

            // Being idle means the owner has stopped short, so the move to the AI controller
            // skill's grid cell is issued again.
            if (OwnerView.AiController.IsAttacking == false && OwnerView.MovementController.Locomotion.State == Utils.Behaviours.AdvancedLocomotion.EState.Idle)
            {
                var x = OwnerView.AiController.Skill.GridTargetingX;
                var y = OwnerView.AiController.Skill.GridTargetingY;
                OwnerView.AiController.CharView.SquadController
                    .MoveCharacterToPositionInGrid(OwnerView.AiController.CharView, x, y, true);
                return;
            }

            // Searching is skipped while the owner is at or beyond the z limit of its character
            // controller.
            if (OwnerView.transform.position.z >= OwnerView.CharacterController.ZAxisLimit)
            {
                return;
            }

            // Only index 0 of the result is ever used as the candidate.
            var nearestEnemies = OwnerView.SightLogic.GetNearestEnemies(1, Owner.Faction, ETargeteableType.MAX);

            if (nearestEnemies.Count < 1)
            {
                //No targets but check if its the target room
                var roomView = OwnerView.BaseCampController.View.GetRoomViewFromWorld(OwnerView.transform.position);

                if (roomView != null && roomView.Model.X == GridTargetingX && roomView.Model.Y == GridTargetingY)
                {
                    // This local hides the targets field, hence this.targets on the lines below.
                    var targets = roomView.GetAliveTargeteablesFromRoom(true);
                    if (targets == null)
                    {
                        return;
                    }

                    Debug.Log("Stunning Blow: executing in the current room!");

                    if (targets.Count > 0)
                    {
                        OwnerView.SightLogic.SortByDistance(targets);
                        this.targets.Clear();
                        this.targets.Add(targets[0]);
                        OwnerView.MovementController.FollowTarget(targets[0].Health.transform);
                    }
                    // Waiting ends in the target room even when no target was found. In that case
                    // targets keeps its earlier contents, and CreateActions may then get an empty
                    // list.
                    IsSkillWaitingForTarget = false;
                }
                return;
            }

            //We have a target!

            var enemy = nearestEnemies[0] as MonoBehaviour;

            var door = enemy.GetComponent<DoorObstacleView>();

            if (door != null)
            {
                var doorToOpen = OwnerView.MovementController.GetNextDoorInPath(-1);
                if (doorToOpen == null)
                {
                    var roomView = OwnerView.BaseCampController.View.GetRoomViewFromWorld(OwnerView.transform.position);
                    // With no door left on the path and the owner already in the target room, the
                    // targets are cleared and the search stops.
                    if (roomView != null && roomView.Model.X == GridTargetingX && roomView.Model.Y == GridTargetingY)
                    {
                        Debug.LogWarning(Owner.Template.id + " has arrived to target room but no one is in there");
                        this.targets.Clear();
                        IsSkillWaitingForTarget = false;
                    }
                    return;
                }

                // A door that is not the next one on the path is left alone.
                if (doorToOpen.Model.Id != door.Model.Id)
                {
                    return;
                }

                // The owner is set moving again first if it had stopped, then the door is
                // attacked.
                if (!OwnerView.MovementController.IsOnMovement)
                {
                    OwnerView.MovementController.ResumeAfterAttack();
                }
                OwnerView.AiController.StartAttack(nearestEnemies[0].AiController);
                return;
            }

            // Visibility comes from the enemy's own IsVisible flag; hidden enemies are skipped.
            if (!nearestEnemies[0].IsVisible)
            {
                return;
            }

            // An enemy outside the target room is chased and attacked if alive, but it never
            // becomes the stun target.
            if (nearestEnemies[0].RoomGridX != GridTargetingX || nearestEnemies[0].RoomGridY != GridTargetingY)
            {
                var health = ((MonoBehaviour)nearestEnemies[0]).GetComponent<HealthLogic>();

                if (health.IsAlive())
                {
                    OwnerView.MovementController.FollowTarget(health.transform);

                    OwnerView.AiController.StartAttack(nearestEnemies[0].AiController);
                }
                return;
            }

            Debug.Log("StunningBlow: executing!");

            targets.Clear();
            targets.Add(nearestEnemies[0]);

            IsSkillWaitingForTarget = false;
        }

        protected override SkillActionsSequence CreateActions(System.Action<bool> onExecutionSuccess)
        {
            if (!OwnerView.Health.IsAlive())
            {
                // Nothing is built when the owner is dead.
                return null;
            }

            var actions = new SkillActionsSequence(Owner);

            // Nothing is built either when no target was kept, as after reaching an empty target
            // room.
            if (targets.Count < 1)
            {
                return null;
            }

            // Example: a Flat value of 2.5 at index 0 stuns for 2.5, and a HealthFactor of 0.1
            // with health 50 gives 5.
            var duration = Values[StunDurationIndex].FinalValue;

            Debug.Log(OwnerView.name + ": Executing skill " + this + " on " + targets[0]);

            // The order is: hit the first target, mark the skill executed, then apply STUNNED to
            // that same target for the duration.
            actions.Attack(targets[0])
                .SetAsExecuted(onExecutionSuccess)
                .ApplyStatus(targets[0], StatusEffectLogic.EState.STUNNED, duration);

            return actions;
        }

        /// <summary>
        /// The position of the stun duration within Values.
        /// </summary>
        static readonly int StunDurationIndex = 0;

    }
}
