/*
 * Decides each tick whether the owner's skill can fire and on whom, succeeding once
 * SkillTargeteableEntity is set and IsSkillWaitingForTarget is cleared. With no enemy in sight, it
 * looks for alive targets in its own room when that room is the skill's target cell, or otherwise
 * walks the character to that cell. A door in the way is attacked when it is the next door on the
 * path, and a visible enemy outside the target cell is chased and attacked. Success comes only for
 * a visible enemy inside the target cell or for an alive target found in the target room.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Model.Skills;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Views.Characters;
using Zaltanix.Zombies.Views.Obstacles.Static;
using Zaltanix.Zombies.Views.Rooms;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Zombies.Behaviours.Entities.Characters.Skills.Actions
{
    public class CheckForSkillTarget : Action
    {
        public SharedAIEntityController OwnerEntity;
        public SharedAIEntityController SkillTargeteableEntity;
        public SharedBool IsSkillWaitingForTarget;
        public SharedBool DebugEnabled;

        private CharacterView _ownerView;
        private Skill _ownerSkill;
        private List<ITargeteable> _targets;

        public override void OnStart()
        {
            _ownerView = OwnerEntity.Value.CharView;
            _ownerSkill = OwnerEntity.Value.Skill;
            base.OnStart();
        }

        public override TaskStatus OnUpdate()
        {
            // Nothing is decided while the character's z is at or beyond the controller's
            // ZAxisLimit.
            if (_ownerView.transform.position.z >= _ownerView.CharacterController.ZAxisLimit) return TaskStatus.Running;
            
            var targets = _ownerView.SightLogic.GetNearestEnemies(1, OwnerEntity.Value.OwnerTargeteable.Faction);

            //No targets available, go for move-to action
            if (targets.Count < 1)
            {
                var roomView = _ownerView.BaseCampController.View.GetRoomViewFromWorld(_ownerView.transform.position);
                if (roomView != null)
                {
                    if (roomView.Model.X == _ownerSkill.GridTargetingX && roomView.Model.Y == _ownerSkill.GridTargetingY)
                    {
                        List<ITargeteable> roomTargets = roomView.GetAliveTargeteablesFromRoom(true);
                        // The nearest of the room's alive targets is followed and becomes the
                        // skill target.
                        if (roomTargets.Count > 0)
                        {
                            Debug.Log(_ownerView.name + ": Executing skill in the current room!");
                            _ownerView.SightLogic.SortByDistance(roomTargets);
                            _ownerView.MovementController.FollowTarget(roomTargets[0].Health.transform);

                            SkillTargeteableEntity.Value = roomTargets[0].AiController;
                            IsSkillWaitingForTarget.Value = false;
                            return TaskStatus.Success;
                        }
                    }
                    else
                    {
                        // Outside the target room, a move to the skill's grid cell is ordered only
                        // while the character is not attacking, is idle and is not waiting for a
                        // seeker, so an ongoing move or attack is not overridden each tick.
                        if (!_ownerView.AiController.IsAttacking && _ownerView.MovementController.Locomotion.State == Utils.Behaviours.AdvancedLocomotion.EState.Idle && !_ownerView.MovementController.WaitingForSeeker)
                        {
                            Debug.Log(_ownerView.AiController.name + "Forcing movement to target room to trigger skill");
                            int x = _ownerView.AiController.Skill.GridTargetingX;
                            int y = _ownerView.AiController.Skill.GridTargetingY;
                            _ownerView.AiController.CharView.SquadController.MoveCharacterToPositionInGrid(_ownerView.AiController.CharView, x, y);
                        }
                    }
                }
                // Also reached when the character is in the target room but nobody alive is there,
                // so the task keeps waiting.
                return TaskStatus.Running;
            }

            var targetBehaviour = targets[0] as IUpdatableView;

            //if door, go for it and attack
            if (targets[0].TargeteableType == ETargeteableType.DOOR)
            {
                DoorObstacleView next = _ownerView.MovementController.GetNextDoorInPath();
                // No next door on the path while standing in the target room means the trip is
                // over with nobody to hit. The skill then stops waiting, hides its feedback and
                // fails.
                if (next == null)
                {
                    RoomView currentRoom = _ownerView.BaseCampController.View.GetRoomViewFromWorld(_ownerView.transform.position);
                    if (currentRoom != null && currentRoom.Model.X == _ownerSkill.GridTargetingX && currentRoom.Model.Y == _ownerSkill.GridTargetingY)
                    {
                        Debug.LogWarning($"{_ownerSkill.Template.id} has arrived to target room but no one is in there");
                        IsSkillWaitingForTarget.Value = false;
                        _ownerView.AiController.Skill.OnSkillHideFeedback();
                        return TaskStatus.Failure;
                    }
                    return TaskStatus.Running;
                }

                var door = targetBehaviour.GameObject.GetComponent<DoorObstacleView>();
                // A sighted door that is not the next one on the path is left alone.
                if (door != null && next.Model.Id != door.Model.Id)
                {
                    return TaskStatus.Running;
                }

                // Movement is resumed if it has stopped, before the attack on the door starts; the
                // task stays Running either way.
                if (!_ownerView.MovementController.IsOnMovement)
                {
                    _ownerView.MovementController.ResumeAfterAttack();
                }
                _ownerView.AiController.StartAttack(targets[0].AiController);
                return TaskStatus.Running;
            }

            //if skill is not in range go to target
            if (!targets[0].IsVisible) return TaskStatus.Running;
            // Targets outside the skill's cell are chased and attacked as normal enemies while the
            // task keeps waiting for one inside it.
            if (targets[0].RoomGridX != _ownerSkill.GridTargetingX || targets[0].RoomGridY != _ownerSkill.GridTargetingY)
            {
                var health = targetBehaviour.GameObject.GetComponent<HealthLogic>();
                if (health.IsAlive())
                {
                    _ownerView.MovementController.FollowTarget(health.transform);
                    _ownerView.AiController.StartAttack(targets[0].AiController);
                }
                return TaskStatus.Running;
            }

            if (DebugEnabled.Value) Debug.Log(_ownerView.name + ": Executing skill");
            SkillTargeteableEntity.Value = targets[0].AiController;
            IsSkillWaitingForTarget.Value = false;
            return TaskStatus.Success;
        }


    }
}
