using Zaltanix.Zombies.Calls.Enemies;
using Zaltanix.Zombies.Systems;
using Zenject;

namespace Zaltanix.Zombies.Installers
{
    public class DIEnemiesSystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<CallRefreshEnemies>();

            // FromResolve makes IEnemyProvider return the same EnemySystem single instance bound
            // below.
            Container.Bind<IEnemyProvider>().To<EnemySystem>().FromResolve();
            // NonLazy creates the system at start-up even if nothing injects it yet.
            Container.Bind<EnemySystem>().AsSingle().NonLazy();
        }
    }
}
