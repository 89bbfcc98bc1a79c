using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace Zaltanix.Game.Installers
{
    /// <summary>
    /// Binds the game's static catalog, also as the core's IGameStaticModel, and the local
    /// player's state ("localplayer"), also as the core's IGameDynamicModel; an unnamed
    /// GameDynamicModel is a fresh one (another player's state, e.g. an arena rival). Also the
    /// item system with the player's items and inventories, and the gacha spins of the catalog.
    /// </summary>
    public class DIGameModelInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<GameStaticModel>().AsSingle();
            Container.Bind<IGameStaticModel>().To<GameStaticModel>().FromResolve();
            Container.Bind<GameDynamicModel>().WithId("localplayer").AsCached();
            Container.Bind<GameDynamicModel>().AsTransient();
            Container.Bind<IGameDynamicModel>().WithId("localplayer").To<GameDynamicModel>().FromResolve("localplayer");

            Container.Bind<ItemSystem>().AsSingle();
            Container.Bind<zaltanix.gacha.GachaSpinSystem>().AsSingle();
            Container.Bind<Item>().AsTransient();
            Container.Bind<ItemDynamicModel>().AsTransient();
            Container.Bind<Inventory>().AsTransient();
            Container.Bind<IWarehouse<Item>>().To<ItemWarehouse>().AsSingle();
            Container.Bind<IWarehouse<Inventory>>().To<InventoryWarehouse>().AsSingle();
            Container.Bind(typeof(IWarehouse<Zaltanix.Core.Game.Arenas.Arena>), typeof(IWarehouse<Zaltanix.Zombies.Model.Arena.Arena>)).To<Zaltanix.Zombies.Warehouses.ArenasWarehouse>().AsSingle();
        }
    }
}
