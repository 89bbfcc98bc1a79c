/*
 * Finds improvement views in pools keyed by template id, checks whether the player holds the build
 * cost for a given level, and passes faction checks on to the injected FactionsSystem.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using Zenject;

namespace Zaltanix.Zombies.Controllers.Rooms.Improvements
{
    public class RoomImprovementsController : PooledByTypeController
    {
        [Inject]
        private zaltanix.corebase.user.UserController  _userController;

        [Inject]
        private FactionsSystem                          _factionsSystem;

        /// <summary>
        /// The template id picks the pool and the model Id picks the view; returns null when that
        /// template has no pool.
        /// </summary>
        public RoomImprovementView FindView(RoomImprovement roomImprovement)
        {
            GenericPooledController controller = FindPool(roomImprovement.Template.id);

            if (controller != null)
            {
                return controller.Find<RoomImprovement, RoomImprovementView>(viewModel => viewModel.Id == roomImprovement.Id);
            }

            return null;
        }

        /// <summary>
        /// level indexes the parallel build_resource and build_cost arrays, and a level at or past
        /// build_resource's length gives false. With three entries, level 1 needs build_cost[1] of
        /// build_resource[1], and level 3 is false.
        /// </summary>
        public bool CanBeBuilt(RoomImprovement improvement, int level)
        {
            if (level >= improvement.Template.build_resource.Length)
            {
                return false;
            }

            string requiredResourceId   = improvement.Template.build_resource[level];
            int requiredResourceAmount  = improvement.Template.build_cost[level];

            int amount                  = _userController.GetResourceAmount(requiredResourceId);

            return amount >= requiredResourceAmount;
        }

        /// <summary>
        /// These three only delegate to FactionsSystem, with the improvement as the first party.
        /// </summary>
        public bool IsFriend(RoomImprovement model, IFactionRelated other)
        {
            return _factionsSystem.IsFriend(model, other);
        }

        public bool IsNeutral(RoomImprovement model, IFactionRelated other)
        {
            return _factionsSystem.IsNeutral(model, other);
        }

        public bool IsEnemy(RoomImprovement model, IFactionRelated other)
        {
            return _factionsSystem.IsEnemy(model, other);
        }
    }
}
