/*
 * Wires enemy handling into the container: a refresh call, a chat-connection call factory, a
 * single enemy warehouse, and one EnemySystem created at install time.
 */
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
            Container.BindFactory<zaltanix.coreserver.calls.ChatIsConnected, zaltanix.coreserver.calls.ChatIsConnected.Factory>();
            Container.Bind<Zaltanix.Core.Game.Base.Warehouses.IWarehouse<Zaltanix.Zombies.Model.Enemies.Enemy>>().To<Zaltanix.Zombies.Warehouses.EnemiesWarehouse>().AsSingle();

            // FromResolve makes IEnemyProvider requests return the EnemySystem singleton bound
            // below, not a second instance.
            Container.Bind<IEnemyProvider>().To<EnemySystem>().FromResolve();
            Container.Bind<EnemySystem>().AsSingle().NonLazy();
        }
    }
}
