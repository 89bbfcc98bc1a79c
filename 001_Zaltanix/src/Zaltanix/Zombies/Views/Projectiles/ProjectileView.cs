using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.Projectiles;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Projectiles;
using Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Zombies.Views.Characters;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Views.Projectiles
{
    /// <summary>
    /// A shot on its way: it leaves from the pivot, flies to its target at Speed, and on arrival
    /// deals its damage, gives its status and goes back to its pool.
    /// </summary>
    public class ProjectileView : View<Projectile>
    {
        [Inject] private ProjectilesController _projectilesController;

        public float Speed = 30f;
        public float HitDistance = 0.1f;

        public bool IsFlying { get; private set; }

        protected override void Show(Projectile model)
        {
            transform.position = model.pivotOrigin;
            IsFlying = model.target != null;
        }

        private void Update()
        {
            if (!IsFlying || Model == null)
                return;

            // A target that died on the way takes no hit; the shot just ends.
            if (Model.target.Health == null || !Model.target.Health.IsAlive())
            {
                Finish();
                return;
            }

            Vector3 goal = Model.target.Health.transform.position;
            transform.position = Vector3.MoveTowards(transform.position, goal, Speed * Time.deltaTime);
            if (Vector3.Distance(transform.position, goal) <= HitDistance)
            {
                Hit();
            }
        }

        private void Hit()
        {
            Transform source = Model.sourceLogic != null && Model.sourceLogic.Health != null ? Model.sourceLogic.Health.transform : transform;
            // A blow from a melee character counts as melee (a melee-immune target takes none).
            CharacterView shooter = Model.sourceLogic as CharacterView;
            bool melee = shooter != null && shooter.Model != null && shooter.Model.AttackType == Damage.EAttackType.MELEE;
            Model.target.Health.ReceiveDamage(Model.damage, melee, source);

            if (Model.Status != StatusEffectLogic.EState.NONE && Model.StatusDuration > 0 && Model.target.StatusEffect != null)
            {
                Model.target.StatusEffect.Apply(Model.Status, Model.StatusDuration);
            }

            Finish();
        }

        /// <summary>
        /// The shooter's skill no longer waits for this projectile, and the view goes back to its pool.
        /// </summary>
        private void Finish()
        {
            IsFlying = false;
            if (Model.sourceLogic != null && Model.sourceLogic.AiController != null)
            {
                Model.sourceLogic.AiController.IsSkillWaitingForProjectile = false;
            }

            if (_projectilesController == null || !_projectilesController.FreeView(this))
            {
                gameObject.SetActive(false);
            }
        }
    }
}
