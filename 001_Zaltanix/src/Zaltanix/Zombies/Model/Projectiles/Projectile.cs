using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Utils.Behaviours;
using UnityEngine;

namespace Zaltanix.Zombies.Model.Projectiles
{
    /// <summary>
    /// One shot in flight: where it leaves from, who fired it at whom, the damage it carries and
    /// the status it gives on hit. Each shot gets its own id.
    /// </summary>
    public class Projectile : IModel
    {
        private static int _lastId;

        public string Id { get; set; }
        public string type;
        public Vector3 pivotOrigin;
        public ITargeteable sourceLogic;
        public ITargeteable target;
        public float damage;
        public int LayersToCheck;
        public Faction OwnerFaction;
        public StatusEffectLogic.EState Status;
        public float StatusDuration;

        public Projectile()
        {
            _lastId++;
            Id = "projectile_" + _lastId;
        }
    }
}
