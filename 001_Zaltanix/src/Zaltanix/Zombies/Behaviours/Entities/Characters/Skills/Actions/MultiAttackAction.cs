/*
 * Fires a burst of single attacks at everyone alive in the skill's target room. OnStart gathers
 * the alive fighters and room improvements there, switches movement to skill mode and registers
 * OnSkillTrigger on the view; each trigger attacks one target and counts a shot. OnUpdate re-sorts
 * the targets by distance every tick and waits while shots remain and the owner lives. When the
 * burst finishes, the target list is empty or the owner dies, it unregisters the trigger and
 * leaves skill mode.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Zaltanix.Zombies.Views.Characters;
using Zaltanix.Zombies.Model.Skills;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Views.Rooms;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Zombies.Behaviours.Entities.Characters.Skills.Actions
{
    public class MultiAttackAction : Action
    {
        public SharedAIEntityController OwnerEntity;
        public SharedBool DebugEnabled;
        public SharedFloat Cooldown;

        private CharacterView _ownerView;
        private Skill _ownerSkill;
        private List<ITargeteable> _targets;
        private int _currentShoot;
        private float _amountOfShoots;
        private int _currentTargetIdx;


        public override void OnStart()
        {
            _ownerView = OwnerEntity.Value.CharView;
            _ownerSkill = OwnerEntity.Value.Skill;
            _currentShoot = 0;

            _targets = new List<ITargeteable>();
            RoomView targetRoom = _ownerView.BaseCampController.View.GetRoomViewFromGrid(_ownerSkill.GridTargetingX, _ownerSkill.GridTargetingY);
            // Fighters with no view found or already dead are skipped, and dead or missing
            // improvements likewise.
            for (int i = 0; i < targetRoom.Model.FightersCount; i++)
            {
                CharacterView fighter = _ownerView.CharacterController.FindView(targetRoom.Model.Fighters[i]);
                if (fighter == null || !fighter.Health.IsAlive()) continue;
                _targets.Add(fighter);
            }

            for (int i = 0; i < targetRoom.RoomImprovementViews.Count; i++)
            {
                RoomImprovementView view = targetRoom.RoomImprovementViews[i];
                if (view == null || !view.Health.IsAlive()) continue;
                _targets.Add(view);
            }

            _ownerView.MovementController.OnSkillToggle(true);
            _ownerView.SetOnSkillTrigger(OnSkillTrigger);
            // The skill's first value is the number of shots; its second is written to the shared
            // Cooldown.
            _amountOfShoots = _ownerSkill.Values[0].FinalValue;
            Cooldown.Value = _ownerSkill.Values[1].FinalValue;
            _currentTargetIdx = 0;
            base.OnStart();
        }

        public override TaskStatus OnUpdate()
        {
            if (_targets.Count < 1)
            {
                _ownerView.MovementController.OnSkillToggle(false);
                _ownerView.CleanOnSkillTrigger();
                return TaskStatus.Failure;
            }
            _ownerView.SightLogic.SortByDistance(_targets);

            // Acts as a single check: Running is returned while fewer than _amountOfShoots shots
            // have been counted by OnSkillTrigger.
            while (_currentShoot < _amountOfShoots)
            {
                if (!_ownerView.Health.IsAlive())
                {
                    _ownerView.MovementController.OnSkillToggle(false);
                    _ownerView.CleanOnSkillTrigger();
                    return TaskStatus.Failure;
                }
                return TaskStatus.Running;
            }

            _ownerView.MovementController.OnSkillToggle(false);
            _ownerView.CleanOnSkillTrigger();
            if (DebugEnabled.Value) Debug.Log("Finishing MultiAttackAction!");
            return TaskStatus.Success;
        }

        private void OnSkillTrigger()
        {
            if (_targets.Count != 0)
            {
                // Shots cycle through the targets in their latest sorted order: 5 shots over 3
                // targets hit indices 0, 1, 2, 0, 1.
                _currentTargetIdx = _currentShoot % _targets.Count;
                if (DebugEnabled.Value)
                    Debug.Log($"Next targetIdx: {_currentTargetIdx}, currentShoot: {_currentShoot}, _targets.Count: {_targets.Count}");
                if (_currentTargetIdx >= 0)
                {
                    _ownerView.AiController.AttackTarget(_targets[_currentTargetIdx].AiController, 1);
                }
            }
            // Counted even when no target is left, so the burst still ends after the set number of
            // triggers.
            _currentShoot++;
        }
    }
}
