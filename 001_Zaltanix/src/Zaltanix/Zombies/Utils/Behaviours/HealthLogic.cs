using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours
{
    /// <summary>
    /// A unit's life: damage lowers it and tells the owner who hit; reaching zero tells the owner
    /// once that the unit died. A melee-immune unit takes no melee damage.
    /// </summary>
    public class HealthLogic : MonoBehaviour
    {
        public float MaxLife { get; private set; }
        public float CurrentLife { get; private set; }
        public int Level { get; private set; }
        public bool IsFighter { get; private set; }

        private GameObject _healthView;
        private Action<Transform> _onDamage;
        private Action _onDeath;
        private readonly List<StatusEffectLogic.EState> _statusEffects = new List<StatusEffectLogic.EState>();

        /// <summary>
        /// Starts at full life. healthView, when given, is the object ShowHealth shows.
        /// </summary>
        public void Initialize(float maxLife, int level, GameObject healthView, Action<Transform> onDamage, Action onDeath, bool isFighter)
        {
            MaxLife = maxLife;
            CurrentLife = maxLife;
            Level = level;
            IsFighter = isFighter;
            _healthView = healthView;
            _onDamage = onDamage;
            _onDeath = onDeath;
            _statusEffects.Clear();
        }

        public bool IsAlive()
        {
            return CurrentLife > 0;
        }

        public void ReceiveDamage(float amount, bool melee, Transform source)
        {
            if (!IsAlive() || (melee && _statusEffects.Contains(StatusEffectLogic.EState.MELEEINMUNITY)))
                return;

            CurrentLife = Mathf.Max(0, CurrentLife - amount);
            if (_onDamage != null)
                _onDamage(source);
            if (!IsAlive() && _onDeath != null)
                _onDeath();
        }

        /// <summary>
        /// Adds to the maximum, and the same amount to the current life.
        /// </summary>
        public void IncreaseMaximumHealth(int amount)
        {
            MaxLife += amount;
            CurrentLife += amount;
        }

        /// <summary>
        /// Sets a new maximum; the current life is cut down to it if above.
        /// </summary>
        public void UpdateMaximunHealth(int maxLife)
        {
            CurrentLife = Mathf.Min(CurrentLife, maxLife);
            MaxLife = maxLife;
        }

        public void ApplyStatusEffect(StatusEffectLogic.EState state)
        {
            if (!_statusEffects.Contains(state))
                _statusEffects.Add(state);
        }

        public void RemoveStatusEffect(StatusEffectLogic.EState state)
        {
            _statusEffects.Remove(state);
        }

        public void ShowHealth()
        {
            if (_healthView != null)
                _healthView.SetActive(true);
        }

        public void Clean()
        {
            if (_healthView != null)
                _healthView.SetActive(false);
            _statusEffects.Clear();
        }
    }
}
