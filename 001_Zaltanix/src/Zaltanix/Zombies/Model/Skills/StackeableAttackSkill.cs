/*
 * Steers the owner toward a target room on the base-camp grid and then runs a timed attack from
 * there. OnSightLogic does the target search, and it only runs while IsSkillWaitingForTarget is
 * true. Each call does one of three things: keeps the owner moving, attacks whatever blocks the
 * way, or picks the nearest enemy in the target room and clears that flag. CreateActions then
 * builds the action sequence from the first configured value.
 */
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Views.Characters;
using Zaltanix.Zombies.Views.Obstacles.Static;
using UnityEngine;

namespace Zaltanix.Zombies.Model.Skills
{
    public class StackeableAttackSkill : Skill
    {
        public StackeableAttackSkill(SkillStaticModel template) : base(template)
        {
            targets = new System.Collections.Generic.List<ITargeteable>();
            IsSkillWaitingForTarget = true;
        }

        public override void OnSightLogic()
        {
            if (!IsSkillWaitingForTarget)
            {
                return;
            }

            // A dead owner ends the search for good, since nothing here sets the flag back.
            if (!OwnerView.Health.IsAlive())
            {
                IsSkillWaitingForTarget = false;
                return;
            }

            if (OwnerView.AiController.IsAttacking)
            {
                return;
            }

            // An idle owner has stopped moving, so it is sent again to the cell held by its AI
            // controller's skill, and the search resumes on a later call.
            if (!OwnerView.AiController.IsAttacking && OwnerView.MovementController.Locomotion.State == Utils.Behaviours.AdvancedLocomotion.EState.Idle)
            {
                var x = OwnerView.AiController.Skill.GridTargetingX;
                var y = OwnerView.AiController.Skill.GridTargetingY;
                OwnerView.AiController.CharView.SquadController
                    .MoveCharacterToPositionInGrid(OwnerView.AiController.CharView, x, y, true);
                return;
            }

            // No target is searched once the owner's z position reaches the character controller's
            // limit.
            if (OwnerView.transform.position.z >= OwnerView.CharacterController.ZAxisLimit)
            {
                return;
            }

            // Only the first entry of the result is used.
            var nearestEnemies = OwnerView.SightLogic.GetNearestEnemies(1, Owner.Faction, ETargeteableType.MAX);
            if (nearestEnemies.Count < 1)
            {
                //No targets but check if its the target room
                var roomView = OwnerView.BaseCampController.View.GetRoomViewFromWorld(OwnerView.transform.position);

                if (roomView != null && roomView.Model.X == GridTargetingX && roomView.Model.Y == GridTargetingY)
                {
                    // This local list hides the targets field, which is why the field is written
                    // as this.targets below.
                    var targets = roomView.GetAliveTargeteablesFromRoom(true);
                    if (targets == null)
                    {
                        return;
                    }

                    Debug.Log("StackeableAttack: executing in the current room!");

                    if (targets.Count > 0)
                    {
                        OwnerView.SightLogic.SortByDistance(targets);
                        this.targets.Clear();
                        this.targets.Add(targets[0]);
                        OwnerView.MovementController.FollowTarget(targets[0].Health.transform);
                    }
                    // Waiting ends once the owner stands in the target room, even if no living
                    // target is there. In that case the targets field keeps whatever it held
                    // before.
                    IsSkillWaitingForTarget = false;
                }
                return;
            }

            var enemy = nearestEnemies[0] as MonoBehaviour;

            // An enemy that carries a door component is an obstacle rather than a fighter, and it
            // is handled separately.
            var door = enemy.GetComponent<DoorObstacleView>();

            if (door != null)
            {
                var doorToOpen = OwnerView.MovementController.GetNextDoorInPath(-1);
                if (doorToOpen == null)
                {
                    var roomView = OwnerView.BaseCampController.View.GetRoomViewFromWorld(OwnerView.transform.position);
                    // With no next door and the owner already in the target room, the skill gives
                    // up: the targets are cleared and waiting ends.
                    if (roomView != null && roomView.Model.X == GridTargetingX && roomView.Model.Y == GridTargetingY)
                    {
                        Debug.LogWarning(Owner.Template.id + " has arrived to target room but no one is in there");
                        this.targets.Clear();
                        IsSkillWaitingForTarget = false;
                    }
                    return;
                }

                // Only the next door on the path is attacked; any other door seen nearby is
                // ignored.
                if (doorToOpen.Model.Id != door.Model.Id)
                {
                    return;
                }

                // A stopped owner is set moving again through ResumeAfterAttack before the attack
                // on the door starts.
                if (!OwnerView.MovementController.IsOnMovement)
                {
                    OwnerView.MovementController.ResumeAfterAttack();
                }
                OwnerView.AiController.StartAttack(nearestEnemies[0].AiController);
                return;
            }

            var view = OwnerView.BaseCampController.View
                .GetRoomViewFromWorld(((MonoBehaviour)nearestEnemies[0]).transform.position);
            // An enemy in a room still under fog of war is skipped until that room is revealed.
            if (view != null && view.IsFogOfWarEnabled)
            {
                //This target is not visible
                return;
            }

            // An enemy outside the target room is followed and fought if it is alive. The search
            // goes on, so the skill itself does not fire on it.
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

            Debug.Log("StackeableAttack: executing!");

            targets.Clear();
            targets.Add(nearestEnemies[0]);

            IsSkillWaitingForTarget = false;
        }

        protected override SkillActionsSequence CreateActions(System.Action<bool> onExecutionSuccess)
        {
            if (!OwnerView.Health.IsAlive())
            {
                return null;
            }

            var actions = new SkillActionsSequence(Owner);

            // Example: a Flat value of 3 gives a duration of 3, and a StrengthFactor of 0.5 on an
            // owner with strength 20 gives 10.
            var duration = Values[0].FinalValue;

            Debug.Log(OwnerView.name + ": Executing skill " + this + " with duration " + duration);

            // Marks the skill as executed and then runs an attack interval on the owner with
            // WEAKNESS and this duration. The targets list is not read here.
            actions.SetAsExecuted(onExecutionSuccess)
                .AttackInterval(OwnerView, duration, StatusEffectLogic.EState.WEAKNESS, 2);

            return actions;
        }
    }
}
