/*
 * Tracks the seconds left on each status of a unit in a dictionary. Apply sets or resets a
 * status's time and calls onStatusGiven only when the status was absent. Update takes the frame
 * time off every status and removes those that reach zero, calling onStatusRemoved;
 * CancelAllStatus removes them all the same way. Until Initialize sets the callbacks, changes
 * happen without notice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours
{
    /// <summary>
    /// The timed statuses on a unit. Applying a status tells the owner once and (re)starts its
    /// timer; when the time is up, or on cancel, the owner is told it is removed.
    /// </summary>
    public class StatusEffectLogic : MonoBehaviour
    {
        public enum EState
        {
            NONE,
            STUNNED,
            WEAKNESS,
            MELEEINMUNITY
        }

        private readonly Dictionary<EState, float> _remaining = new Dictionary<EState, float>();
        private Action<EState> _onStatusGiven;
        private Action<EState> _onStatusRemoved;

        public void Initialize(Action<EState> onStatusGiven, Action<EState> onStatusRemoved)
        {
            _onStatusGiven = onStatusGiven;
            _onStatusRemoved = onStatusRemoved;
        }

        public bool Has(EState state)
        {
            return _remaining.ContainsKey(state);
        }

        public void Apply(EState state, float seconds)
        {
            // NONE is never stored, so Has(NONE) stays false.
            if (state == EState.NONE)
                return;

            bool isNew = !_remaining.ContainsKey(state);
            // The time is replaced, not added. A status with 1s left that is applied again for 2s
            // then has 2s left, with no second given callback. A shorter value shortens it.
            _remaining[state] = seconds;
            if (isNew && _onStatusGiven != null)
                _onStatusGiven(state);
        }

        public void CancelAllStatus()
        {
            // The keys are copied because Remove changes the dictionary, and changing it while its
            // keys are enumerated throws.
            foreach (var state in new List<EState>(_remaining.Keys))
                Remove(state);
        }

        private void Remove(EState state)
        {
            _remaining.Remove(state);
            if (_onStatusRemoved != null)
                _onStatusRemoved(state);
        }

        private void Update()
        {
            foreach (var state in new List<EState>(_remaining.Keys))
            {
                _remaining[state] -= Time.deltaTime;
                // With 0.5s left and a 0.6s frame, the time drops to -0.1 and the status is
                // removed in that same frame.
                if (_remaining[state] <= 0)
                    Remove(state);
            }
        }
    }
}
