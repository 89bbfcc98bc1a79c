/*
 * Lets a character strike several opponents in its target room. OnSightLogic follows the approach
 * chain shared with the other targeted skills and ends the wait when the owner reaches the room at
 * GridTargetingX/GridTargetingY or dies. Unlike the others, it does not clear the targets list on
 * arrival. CreateActions rebuilds targets from the room's alive fighters and alive room
 * improvements and sorts them by distance. It builds a sequence that stops movement, reports
 * execution, attacks a configured number of targets, waits, restores movement and issues a move to
 * the target grid cell.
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
using Zaltanix.Zombies.Views.Rooms.Improvements;
using UnityEngine;

namespace Zaltanix.Zombies.Model.Skills
{
    public class MultiAttackSkill : Skill
    {
         
        /// <summary>
        /// Begins waiting so OnSightLogic drives the owner toward the target room.
        /// </summary>
        public MultiAttackSkill(SkillStaticModel template) : base(template)
        {
            targets = new List<ITargeteable>();
            IsSkillWaitingForTarget = true;
        }

        /// <summary>
        /// At most one action per sight update; the flag clears when the owner dies, when no enemy
        /// is in sight inside the target room and the target list is not null, when the door path
        /// ends inside that room, or when the nearest visible enemy is inside it.
        /// </summary>
        public override void OnSightLogic()
        {
            if (!IsSkillWaitingForTarget)
            {
                return;
            }
            
            if (!OwnerView.Health.IsAlive())
            {
                IsSkillWaitingForTarget = false;
                return;
            }

            if (OwnerView.AiController.IsAttacking)
            {
                return;
            }

            // Idle and not attacking, so the owner is sent again toward the target grid cell
            // through its squad controller.
            if (!OwnerView.AiController.IsAttacking && OwnerView.MovementController.Locomotion.State == Utils.Behaviours.AdvancedLocomotion.EState.Idle)
            {
                int gridTargetX = OwnerView.AiController.Skill.GridTargetingX;
                int gridTargetY = OwnerView.AiController.Skill.GridTargetingY;
            
                OwnerView.AiController.CharView.SquadController.MoveCharacterToPositionInGrid(
                    OwnerView.AiController.CharView, gridTargetX, gridTargetY, true);
                return;
            }
            
            // At or beyond the Z limit the owner waits.
            if (OwnerView.transform.position.z >= OwnerView.CharacterController.ZAxisLimit)
            {
                return;
            }
            
            List<ITargeteable> visibleEnemies =
                OwnerView.SightLogic.GetNearestEnemies(1, Owner.Faction, ETargeteableType.MAX);

            if (visibleEnemies.Count < 1)
            {
                RoomView targetRoomView = OwnerView.BaseCampController.View.GetRoomViewFromWorld(OwnerView.transform.position);
                
                if (targetRoomView != null && targetRoomView.Model.X == GridTargetingX && targetRoomView.Model.Y == GridTargetingY)
                {
                    // Shadows the targets field; the nearest alive target is stored through
                    // this.targets and followed before the wait ends.
                    List<ITargeteable> targets = targetRoomView.GetAliveTargeteablesFromRoom(true);
                    if (targets != null)
                    {
                        Debug.Log("Multiattack: executing in the current room!");
                        if (targets.Count > 0)
                        {
                            OwnerView.SightLogic.SortByDistance(targets);

                            this.targets.Clear();
                            this.targets.Add(targets[0]);

                            OwnerView.MovementController.FollowTarget(targets[0].Health.transform);
                        }

                        IsSkillWaitingForTarget = false;
                    }
                }
                
                return;
            }

            IUpdatableView target = visibleEnemies[0] as IUpdatableView;
            DoorObstacleView door = target.GameObject.GetComponent<DoorObstacleView>();

            if (door != null)
            {
                // Only the next door on the path is attacked; if the path is finished inside the
                // target room the wait ends, leaving the targets list untouched.
                var nextDoor = OwnerView.MovementController.GetNextDoorInPath();
                if (nextDoor == null)
                {
                    RoomView targetRoomView = OwnerView.BaseCampController.View.GetRoomViewFromWorld(OwnerView.transform.position);
                
                    if (targetRoomView != null && targetRoomView.Model.X == GridTargetingX && targetRoomView.Model.Y == GridTargetingY)
                    {
                        Debug.LogWarning(this.Owner.Template.id+" has arrived to target room but no one is in there");
                        IsSkillWaitingForTarget = false;
                    }
                    
                    return;
                }
                if (nextDoor.Model.Id != door.Model.Id)
                {
                    return;
                }

                if (!OwnerView.MovementController.IsOnMovement)
                {
                    OwnerView.MovementController.ResumeAfterAttack();
                }
                
                OwnerView.AiController.StartAttack(visibleEnemies[0].AiController);
                return;
            }

            if (!visibleEnemies[0].IsVisible)
            {
                return;
            }
            // An enemy outside the target room is chased and attacked if alive, without ending the
            // wait.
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

            Debug.Log("Multiattack: executing!");
            // The targets field is left as is, because CreateActions clears and refills it.
            IsSkillWaitingForTarget = false;
        }

        /// <summary>
        /// Returns null for a dead owner, or when no alive fighter or improvement is found, which
        /// makes Perform return false.
        /// </summary>
        protected override SkillActionsSequence CreateActions(Action<bool> onExecutionSuccess)
        {
            if (!OwnerView.Health.IsAlive())
            {
                return null;
            }
   
            SkillActionsSequence sequence = new SkillActionsSequence(Owner);

            // The room view for the grid cell supplies both the fighter list in its model and its
            // improvement views.
            RoomView targetRoomView = OwnerView.BaseCampController.View.GetRoomViewFromGrid(GridTargetingX, GridTargetingY);

            // The field is emptied before refilling, so entries stored by OnSightLogic do not
            // carry over.
            targets.Clear();

            for (int i = 0; i < targetRoomView.Model.FightersCount; i++)
            {
                // Only the first FightersCount entries are read; fighters with no view from the
                // character controller, or dead ones, are skipped.
                CharacterView fighterView = OwnerView.CharacterController.FindView(targetRoomView.Model.Fighters[i]);
                
                if (fighterView != null && fighterView.Health.IsAlive())
                {
                    targets.Add(fighterView);
                }
            }
            
            // Alive room improvements join the fighters as targets, and the later distance sort
            // mixes both kinds.
            for (int i = 0; i < targetRoomView.RoomImprovementViews.Count; i++)
            {
                RoomImprovementView roomImprovementView = targetRoomView.RoomImprovementViews[i];
                
                if (roomImprovementView != null && roomImprovementView.Health.IsAlive())
                {
                    targets.Add(roomImprovementView);
                }
            }
            
            if (targets.Count < 1)
            {
                return null;
            }
            OwnerView.SightLogic.SortByDistance(targets);
            
            // Values[0] is truncated to an int for the target count, e.g. 3.7 becomes 3; Values[1]
            // is the wait after the attacks, so the template needs at least two values.
            var targetsCount = Values[0].FinalValue;
            var waitTime = Values[1].FinalValue;
            
            Debug.Log(OwnerView.name+": Executing skill "+this);
            
            // The field list itself, sorted nearest first, goes to MultiAttack with the count;
            // movement stays off through the attack and the wait, and is restored before the final
            // move to the target grid cell.
            sequence
                .ToggleMovement(OwnerView, false)
                .SetAsExecuted(onExecutionSuccess)
                .MultiAttack(targets, (int)targetsCount, OwnerView)
                .Wait(waitTime)
                .ToggleMovement(OwnerView, true)
                .MoveTo(GridTargetingX, GridTargetingY);
            
            return sequence;
        }
    }
}
