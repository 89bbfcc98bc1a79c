/*
 * Grants the owner a temporary melee immunity once it has reached its target room. OnSightLogic
 * runs the same approach chain as the dash skill. It moves the owner toward
 * GridTargetingX/GridTargetingY when idle, attacks doors on the path and enemies outside the room,
 * and clears IsSkillWaitingForTarget on arrival or death. CreateActions ignores the collected
 * targets. It builds a two-step sequence that reports execution and applies the MELEEINMUNITY
 * status to the owner, for a duration taken from the first template value.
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
	public class MeleeInmunitySkill : Skill
	{
        /// <summary>
        /// Begins waiting so the approach logic in OnSightLogic is active from the first sight
        /// update.
        /// </summary>
        public MeleeInmunitySkill(SkillStaticModel template) : base(template)
        {
            targets = new List<ITargeteable>();
            IsSkillWaitingForTarget = true;
        }
        /// <summary>
        /// At most one action per call. The wait ends when the owner dies, when no enemy is in
        /// sight while the owner is in the target room, when the path is finished inside that room
        /// while a door is the nearest enemy, or when the nearest visible enemy stands in the
        /// target room.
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

            // Idle and not attacking, so the owner is sent again toward the target grid cell via
            // its squad controller.
            if (!OwnerView.AiController.IsAttacking && OwnerView.MovementController.Locomotion.State == Utils.Behaviours.AdvancedLocomotion.EState.Idle)
            {
                int gridTargetX = OwnerView.AiController.Skill.GridTargetingX;
                int gridTargetY = OwnerView.AiController.Skill.GridTargetingY;

                OwnerView.AiController.CharView.SquadController.MoveCharacterToPositionInGrid(
                    OwnerView.AiController.CharView, gridTargetX, gridTargetY, true);
                
                return;
            }
            
            // Beyond the character controller's Z limit nothing happens this update.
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
                    // Shadows the targets field; the nearest alive target is stored in
                    // this.targets and followed, although CreateActions here does not read it.
                    List<ITargeteable> targets = targetRoomView.GetAliveTargeteablesFromRoom(true);
                    if (targets != null)
                    {
                        Debug.Log("Melee Inmunity: executing in the current room!");
                        if (targets.Count > 0)
                        {
                            OwnerView.SightLogic.SortByDistance(targets);

                            this.targets.Clear();
                            this.targets.Add(targets[0]);

                            OwnerView.MovementController.FollowTarget(targets[0].Health.transform);
                        }

                        // Ends the wait even when the room is empty, provided the list is not
                        // null.
                        IsSkillWaitingForTarget = false;
                    }
                }
                
                return;
            }

            IUpdatableView target = visibleEnemies[0] as IUpdatableView;
            DoorObstacleView door = target.GameObject.GetComponent<DoorObstacleView>();

            if (door != null)
            {
                // A door only matters when it is the next door on the path; with no door left and
                // the owner in the target room, the skill stops waiting.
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
            // Enemies outside the target room are chased and attacked if alive, and the wait
            // continues.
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
            Debug.Log("Melee inmunity: executing!");
            targets.Clear();
            IsSkillWaitingForTarget = false;
        }

        /// <summary>
        /// Returns null for a dead owner so Perform fails; otherwise the sequence depends on
        /// neither targets nor room.
        /// </summary>
        protected override SkillActionsSequence CreateActions(Action<bool> onExecutionSuccess)
        {
            if (!OwnerView.Health.IsAlive())
            {
                return null;
            }
            
            SkillActionsSequence sequence = new SkillActionsSequence(Owner);
            
            // The template needs at least one value; it is passed as the status duration.
            float duration = Values[0].FinalValue;
            
                
            Debug.Log(OwnerView.name+": Executing skill "+this+", duration"+duration);

            // In sequence order, execution is reported before the status is applied, and the
            // status goes on the owner itself.
            sequence
                .SetAsExecuted(onExecutionSuccess)
                .ApplyStatus(OwnerView, StatusEffectLogic.EState.MELEEINMUNITY, duration);

            return sequence;
        }
    }
}
