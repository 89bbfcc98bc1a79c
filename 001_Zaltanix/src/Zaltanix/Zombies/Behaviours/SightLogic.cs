using System;
using System.Collections.Generic;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Utils.Behaviours;
using UnityEngine;

namespace Zaltanix.Zombies.Behaviours
{
    /// <summary>
    /// A unit's sight: while looking, every CheckLapse seconds it asks its battle callback to act
    /// on what it sees, and the management callback when the battle one did nothing. It finds the
    /// live targetables whose colliders on the sight layers are within range.
    /// </summary>
    public class SightLogic : MonoBehaviour
    {
        public float CheckLapse = 0.25f;

        private float _range;
        private int _layerMask;
        private Func<bool> _onBattle;
        private Func<bool> _onManagement;
        private bool _looking;
        private float _timer;
        private ITargeteable _owner;
        private readonly List<ITargeteable> _seen = new List<ITargeteable>();

        public float Range { get { return _range; } }

        public void Initialize(float range, int layerMask, Func<bool> onBattle, Func<bool> onManagement = null)
        {
            _range = range;
            _layerMask = layerMask;
            _onBattle = onBattle;
            _onManagement = onManagement;
            _owner = GetComponentInParent<ITargeteable>();
            _seen.Clear();
            _timer = 0;
            _looking = true;
        }

        public bool IsLooking()
        {
            return _looking;
        }

        public void ToggleLooking(bool looking)
        {
            _looking = looking;
            _timer = 0;
        }

        public void SetRangeOfSight(float range)
        {
            _range = range;
        }

        /// <summary>
        /// Forgets what was seen; the next look starts afresh.
        /// </summary>
        public void ResetTargets()
        {
            _seen.Clear();
            _timer = CheckLapse;
        }

        public void Clean()
        {
            _looking = false;
            _onBattle = null;
            _onManagement = null;
            _seen.Clear();
        }

        private void Update()
        {
            if (!_looking)
                return;

            _timer += Time.deltaTime;
            if (_timer < CheckLapse)
                return;
            _timer = 0;

            bool acted = _onBattle != null && _onBattle();
            if (!acted && _looking && _onManagement != null)
            {
                _onManagement();
            }
        }

        /// <summary>
        /// Up to count seen targetables of another faction, nearest first; MAX takes any type.
        /// </summary>
        public List<ITargeteable> GetNearestEnemies(int count, Faction faction, ETargeteableType type = ETargeteableType.MAX)
        {
            return GetNearest(count, type, t => faction != null && t.Faction != null && t.Faction != faction);
        }

        /// <summary>
        /// Up to count seen targetables of the same faction, nearest first; MAX takes any type.
        /// </summary>
        public List<ITargeteable> GetNearestFriends(int count, Faction faction, ETargeteableType type = ETargeteableType.MAX)
        {
            return GetNearest(count, type, t => faction != null && t.Faction == faction);
        }

        public void SortByDistance(List<ITargeteable> targets)
        {
            Vector3 origin = transform.position;
            targets.Sort((a, b) => Vector3.Distance(origin, a.Position).CompareTo(Vector3.Distance(origin, b.Position)));
        }

        private List<ITargeteable> GetNearest(int count, ETargeteableType type, Func<ITargeteable, bool> matches)
        {
            List<ITargeteable> found = new List<ITargeteable>();
            foreach (ITargeteable target in Look())
            {
                if ((type == ETargeteableType.MAX || target.TargeteableType == type) && matches(target))
                    found.Add(target);
            }

            SortByDistance(found);
            if (found.Count > count)
                found.RemoveRange(count, found.Count - count);
            return found;
        }

        /// <summary>
        /// The live targetables within range, each once, the owner left out. A collider is
        /// followed to its unit through its CoreColliderLogic, or else its own object and parents.
        /// </summary>
        private List<ITargeteable> Look()
        {
            _seen.Clear();
            Collider[] colliders = Physics.OverlapSphere(transform.position, _range, _layerMask);
            for (int i = 0; i < colliders.Length; i++)
            {
                CoreColliderLogic core = colliders[i].GetComponent<CoreColliderLogic>();
                GameObject root = core != null && core.BaseViewObject != null ? core.BaseViewObject : colliders[i].gameObject;
                ITargeteable target = root.GetComponent<ITargeteable>();
                if (target == null)
                    target = root.GetComponentInParent<ITargeteable>();

                if (target == null || target == _owner || _seen.Contains(target))
                    continue;
                if (target.Health == null || !target.Health.IsAlive())
                    continue;
                _seen.Add(target);
            }
            return _seen;
        }
    }
}
