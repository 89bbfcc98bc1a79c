/*
 * Implements a dash attack for an AI-controlled character. While IsSkillWaitingForTarget is set,
 * each sight update runs a chain of early exits. The chain moves the owner toward the grid room at
 * GridTargetingX/GridTargetingY, fights doors and enemies met on the way, and clears the flag once
 * the owner is in that room. CreateActions then picks a target in the room, preferring a ranged
 * character. It builds a sequence that freezes movement, dashes, restores movement, reports
 * execution and attacks. Both methods share the inherited targets list, and the base Perform is
 * what calls CreateActions.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Views.Characters;
using Zaltanix.Zombies.Views.Obstacles.Static;
using Zaltanix.Zombies.Views.Rooms;
using UnityEngine;

namespace Zaltanix.Zombies.Model.Skills
{
    
	public class DashAttackSkill : Skill
    {
        /// <summary>
        /// Starts in the waiting state so OnSightLogic runs its approach logic from the first sight
        /// update; the base constructor has already set the flag to false before this line runs.
        /// </summary>
        public DashAttackSkill(SkillStaticModel template) : base(template)
        {
            targets = new List<ITargeteable>();
            IsSkillWaitingForTarget = true;
        }
        
        /// <summary>
        /// Each branch returns early, so at most one action happens per call. The wait ends in four
        /// cases: the owner is dead; no enemy is in sight while the owner is in the target room; a
        /// door is nearest and the path is finished inside the target room; or the nearest visible
        /// enemy stands in the target room.
        /// </summary>
        public override void OnSightLogic()
        {
            if (!IsSkillWaitingForTarget)
            {
                return;
            }
            
            // A dead owner stops the approach, and nothing in this class sets the flag back to
            // true.
            if (!OwnerView.Health.IsAlive())
            {
                IsSkillWaitingForTarget = false;
                return;
            }

            // While an attack is in progress the approach pauses and is retried on a later update.
            if (OwnerView.AiController.IsAttacking)
            {
                return;
            }

            // Reached only when not attacking; an idle locomotion state means the owner has
            // stopped, so it is sent again toward the target grid cell through its squad
            // controller, using the coordinates of the AI controller's associated skill.
            if (!OwnerView.AiController.IsAttacking && OwnerView.MovementController.Locomotion.State == Utils.Behaviours.AdvancedLocomotion.EState.Idle)
            {
                int gridTargetX = OwnerView.AiController.Skill.GridTargetingX;
                int gridTargetY = OwnerView.AiController.Skill.GridTargetingY;

                OwnerView.AiController.CharView.SquadController.MoveCharacterToPositionInGrid(
                    OwnerView.AiController.CharView, gridTargetX, gridTargetY, true);
                
                return;
            }
            
            // At or beyond the character controller's Z limit the owner does nothing this update.
            if (OwnerView.transform.position.z >= OwnerView.CharacterController.ZAxisLimit)
            {
                return;
            }
            
            // Asks the sight logic for one nearest enemy relative to the owner's faction, passing
            // ETargeteableType.MAX as the type argument.
            List<ITargeteable> visibleEnemies =
                OwnerView.SightLogic.GetNearestEnemies(1, Owner.Faction, ETargeteableType.MAX);

            // With nothing in sight, the skill can only finish if the owner's current world
            // position lies in the target room; anywhere else it keeps waiting.
            if (visibleEnemies.Count < 1)
            {
                RoomView targetRoomView = OwnerView.BaseCampController.View.GetRoomViewFromWorld(OwnerView.transform.position);
                
                if (targetRoomView != null && targetRoomView.Model.X == GridTargetingX && targetRoomView.Model.Y == GridTargetingY)
                {
                    // This local list shadows the targets field, which is why the field is reached
                    // through this.targets below; the nearest alive target becomes its only entry
                    // and is followed.
                    List<ITargeteable> targets = targetRoomView.GetAliveTargeteablesFromRoom(true);
                    if (targets != null)
                    {
                        Debug.Log("Dash Attack: executing in the current room!");
                        if (targets.Count > 0)
                        {
                            OwnerView.SightLogic.SortByDistance(targets);

                            this.targets.Clear();
                            this.targets.Add(targets[0]);

                            OwnerView.MovementController.FollowTarget(targets[0].Health.transform);
                        }

                        // The wait ends even when the room has no alive targets, as long as the
                        // list is not null; CreateActions then decides whether anything can be
                        // built.
                        IsSkillWaitingForTarget = false;
                    }
                }
                
                return;
            }

            // The nearest enemy is used as an IUpdatableView; a door obstacle is handled as a
            // blocker on the path, not as a dash target.
            IUpdatableView target = visibleEnemies[0] as IUpdatableView;
            DoorObstacleView door = target.GameObject.GetComponent<DoorObstacleView>();

            if (door != null)
            {
                // No door left in the path means the route is done; if the owner is in the target
                // room, nobody there is visible, so the skill stops waiting with an empty target
                // list.
                var nextDoor = OwnerView.MovementController.GetNextDoorInPath();
                if (nextDoor == null)
                {
                    RoomView targetRoomView = OwnerView.BaseCampController.View.GetRoomViewFromWorld(OwnerView.transform.position);
                
                    if (targetRoomView != null && targetRoomView.Model.X == GridTargetingX && targetRoomView.Model.Y == GridTargetingY)
                    {
                        Debug.LogWarning(this.Owner.Template.id+" has arrived to target room but no one is in there");
                        targets.Clear();
                        IsSkillWaitingForTarget = false;
                    }
                    
                    return;
                }
                // A door that is not the next one on the path is ignored for this update.
                if (nextDoor.Model.Id != door.Model.Id)
                {
                    return;
                }

                // Movement is resumed if stopped, so the owner keeps its path while the AI attacks
                // the door.
                if (!OwnerView.MovementController.IsOnMovement)
                {
                    OwnerView.MovementController.ResumeAfterAttack();
                }
                
                OwnerView.AiController.StartAttack(visibleEnemies[0].AiController);
                return;
            }

            // An enemy that is returned but not visible triggers nothing yet.
            if (!visibleEnemies[0].IsVisible)
            {
                return;
            }
            // An enemy outside the target room is chased and attacked if alive, and the wait
            // continues; the dash itself only happens in the target room.
            if (visibleEnemies[0].RoomGridX != GridTargetingX || visibleEnemies[0].RoomGridY != GridTargetingY)
            {
                HealthLogic healthLogic = target.GameObject.GetComponent<HealthLogic>();
                if (healthLogic.IsAlive())
                {
                    OwnerView.MovementController.FollowTarget(healthLogic.transform);
                    OwnerView.AiController.StartAttack(visibleEnemies[0].AiController);
                }
                return;
            }
            Debug.Log("DashAttack: executing!");
            // The enemy stands in the target room, so targets are cleared and waiting ends,
            // leaving target choice to CreateActions.
            targets.Clear();
            IsSkillWaitingForTarget = false;
        }

        /// <summary>
        /// Returns null, which makes Perform return false, when the owner is dead, no room view
        /// matches the grid cell, or the room has no alive targets.
        /// </summary>
        protected override SkillActionsSequence CreateActions(Action<bool> onExecutionSuccess)
        {
            if (!OwnerView.Health.IsAlive())
            {
                return null;
            }
            
            SkillActionsSequence sequence = new SkillActionsSequence(Owner);
            List<ITargeteable> targets = new List<ITargeteable>();
            

            // The room view returned for the grid cell must also report the same X and Y in its
            // model, otherwise nothing is built.
            RoomView targetRoomView = OwnerView.BaseCampController.View.GetRoomViewFromGrid(GridTargetingX, GridTargetingY);
            
            if (targetRoomView != null&& targetRoomView.Model.X == GridTargetingX && targetRoomView.Model.Y == GridTargetingY)
            {
                targets = targetRoomView.GetAliveTargeteablesFromRoom(true);
                if (targets.Count > 0)
                {
                    OwnerView.SightLogic.SortByDistance(targets);

                    // The field keeps only the nearest target and the owner starts following it,
                    // even though the dash below may pick a different target.
                    this.targets.Clear();
                    this.targets.Add(targets[0]);

                    OwnerView.MovementController.FollowTarget(targets[0].Health.transform);
                }
            }
            else
            {
                return null;
            }
            
            ITargeteable defenseTarget = null;
            if(targets.Count == 0)
            {
                return null;
            }
            else if(targets.Count > 0)
            {
                // Scans the distance-sorted list for the first character whose attack type is
                // RANGED, skipping entries without a CharacterView. Example: sorted [melee A,
                // ranged B, ranged C] gives B, while [melee A, melee D] falls back to A, the
                // nearest.
                for (int i = 0; i < targets.Count; i++)
                {
                    IUpdatableView iTarget = targets[i] as IUpdatableView;
                    CharacterView cTarget = iTarget.GameObject.GetComponent<CharacterView>();
                    if (cTarget == null) continue;
                    if (cTarget.Model.AttackType == Combat.Damage.EAttackType.RANGED)
                    {
                        defenseTarget = targets[i];
                        break;
                    }
                }

                if (defenseTarget == null)
                {
                    defenseTarget = targets[0];
                }
            }
            
            // The template must supply at least one value; the first one is passed to Dash as its
            // third argument.
            float range = Values[0].FinalValue;
                
            Debug.Log(OwnerView.name+": Executing skill "+this+" on "+defenseTarget+", dashSpeed"+range);

            // Movement is switched off for the dash and back on after it; in sequence order,
            // execution is reported before the final Attack step.
            sequence
                .ToggleMovement(OwnerView, false)
                .Dash(defenseTarget, OwnerView, range)
                .ToggleMovement(OwnerView, true)
                .SetAsExecuted(onExecutionSuccess)
                .Attack(defenseTarget);

            return sequence;
        }
    }
}
