using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Controllers.Arena;
using Zaltanix.Zombies.Model.PvE;
using Zaltanix.Zombies.Warehouses;
using Zenject;

namespace Zaltanix.Zombies.Installers
{
    /// <summary>
    /// Binds, in the scene that opens the arenas menu, the pooled arena cards and their rewards, and
    /// the chapters of levels (the tutorial arena's battles are the "arena" chapter), whose camps
    /// are built on the enemy's side.
    /// </summary>
    public class DIArenasInstaller : MonoInstaller, IInitializable
    {
        public ArenaController arenaController;
        public ArenaRewardsController arenaRewardsController;

        public override void InstallBindings()
        {
            Container.Bind<IInitializable>().FromInstance(this);
            Container.Bind<ArenaController>().FromInstance(arenaController);
            Container.Bind<ArenaRewardsController>().FromInstance(arenaRewardsController);
            Container.Bind<Systems.RivalCampSystem>().AsSingle();
            Container.Bind<IWarehouse<Chapter>>().To<ChaptersWarehouse>().AsSingle();
        }

        /// <summary>
        /// Readies the pools once the scene is injected, so the cards are made in this scene's
        /// container.
        /// </summary>
        public void Initialize()
        {
            arenaController.Initialize();
            arenaRewardsController.Initialize();
        }
    }
}
