/*
 * Gets projectile views from pools kept per projectile type: FindPool picks the pool by type, a
 * predicate on the pooled models picks the view, and both overloads return null when that type has
 * no pool.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Projectiles;
using Zaltanix.Zombies.Views.Projectiles;
using UnityEngine;

namespace Zaltanix.Zombies.Controllers.Projectiles
{
    public class ProjectilesController : PooledByTypeController
    {
        public ProjectileView FindView(Projectile projectile)
        {
            GenericPooledController controller = FindPool(projectile.type);

            if (controller != null)
            {
                return controller.Find<Projectile, ProjectileView>(other => other.Id == projectile.Id);
            }

            return null;
        }

        /// <summary>
        /// The predicate only compares the type, so this returns a view of that type, not one
        /// matched by Id.
        /// </summary>
        public ProjectileView FindView(string type)
        {
            GenericPooledController controller = FindPool(type);

            if (controller != null)
            {
                return controller.Find<Projectile, ProjectileView>(projectile => projectile.type == type);
            }

            return null;
        }
    }
}
