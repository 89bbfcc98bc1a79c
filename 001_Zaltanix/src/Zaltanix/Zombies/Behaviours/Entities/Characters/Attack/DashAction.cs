/*
 * Dashes the owning character to an enemy in the room cell its skill targets. OnStart takes the
 * alive targets there, sorted by distance, and prefers the nearest ranged character. It then
 * disables the core collider, switches movement to skill mode and starts a linear DOTween move,
 * using the skill's first value as speed. The tween's update callback re-aims at the moving target
 * and raises the arrival flag. OnUpdate waits for that flag, then kills the tween and restores the
 * collider and movement.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Skills;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Views.Characters;
using Zaltanix.Zombies.Views.Rooms;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Zombies.Behaviours.Entities.Characters.Attack
{
    public class DashAction : Action
    {
        public SharedAIEntityController OwnerEntity;

        private float _dashSpeed;
        private CharacterView _ownerView;
        private Tweener _moveTweener;
        private Skill _ownerSkill;
        private ITargeteable _target;
        private bool _arrivedToDestination;
        public override void OnStart()
        {
            _dashSpeed = OwnerEntity.Value.Skill.Values[0].FinalValue;
            _ownerView = OwnerEntity.Value.CharView;
            _ownerSkill = OwnerEntity.Value.Skill;
            _arrivedToDestination = false;

            List<ITargeteable> roomTargets = new List<ITargeteable>();
            RoomView roomView = _ownerView.BaseCampController.View.GetRoomViewFromGrid(_ownerSkill.GridTargetingX, _ownerSkill.GridTargetingY);
            if (roomView != null)
            {
                // The room found must sit exactly at the skill's target cell; otherwise
                // roomTargets stays empty and OnStart returns before any tween starts.
                if (roomView.Model.X == _ownerSkill.GridTargetingX && roomView.Model.Y == _ownerSkill.GridTargetingY)
                {
                    roomTargets = roomView.GetAliveTargeteablesFromRoom(true);
                    if (roomTargets.Count > 0)
                    {
                        _ownerView.SightLogic.SortByDistance(roomTargets);
                    }
                }
            }
            else
            {
                return;
            }
            
            _target = null;
            if (roomTargets.Count == 0)
            {
                return;
            }

            if (roomTargets.Count != 0)
            {
                for (int i = 0; i < roomTargets.Count; i++)
                {
                    var targeteable = roomTargets[i] as IUpdatableView;
                    var characterView = targeteable.GameObject.GetComponent<CharacterView>();

                    if (characterView == null) continue;
                    if (characterView.Model.AttackType == Model.Combat.Damage.EAttackType.RANGED)
                    {
                        _target = roomTargets[i];
                        break;
                    }
                }
                // With no ranged character among the sorted targets, the nearest one is taken.
                if (_target == null)
                {
                    _target = roomTargets[0];
                }

                _ownerView.CoreCollider.enabled = false;
                _ownerView.MovementController.OnSkillToggle(true);

                // Duration is distance over speed, so 6 units at a dash speed of 3 gives a 2
                // second tween.
                float duration = Vector3.Distance(_ownerView.transform.position, _target.Position) / _dashSpeed;
                _moveTweener = _ownerView.transform.DOMove(_target.Position, duration).SetEase(Ease.Linear).OnUpdate(OnDashTweenUpdate);
                _moveTweener.Play();
            }
            base.OnStart();
        }

        public override TaskStatus OnUpdate()
        {
            // When OnStart returned before creating a tween, _moveTweener is null and the task
            // fails.
            if (_moveTweener == null) return TaskStatus.Failure;
            if (!_arrivedToDestination) return TaskStatus.Running;
            _moveTweener.Kill(false);
            _moveTweener = null;
            _ownerView.MovementController.OnSkillToggle(false);
            _ownerView.CoreCollider.enabled = true;
            return TaskStatus.Success;
        }

        private void OnDashTweenUpdate()
        {
            // Arrival counts only the horizontal gap: with an attack range of 2, the dash stops
            // once within 3 units on x, whatever the y or z gap.
            if (Mathf.Abs(_ownerView.transform.position.x - _target.Position.x) < _ownerView.Model.GetRangeOfAttack(_ownerView.Model.Level) * 1.5f)
            {
                _arrivedToDestination = true;
                return;
            }
            // Otherwise the end point moves to the target's current position and the duration is
            // recomputed from the remaining distance, with the start snapped to where the
            // character is now, so the speed stays at _dashSpeed while the target moves.
            _moveTweener.ChangeEndValue(_target.Position, Vector3.Distance(_ownerView.transform.position, _target.Position) / _dashSpeed, true);
        }
    }
}
