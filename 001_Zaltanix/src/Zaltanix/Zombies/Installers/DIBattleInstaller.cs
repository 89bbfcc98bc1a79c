using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Squads;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Warehouses;
using Zenject;

namespace Zaltanix.Zombies.Installers
{
    /// <summary>
    /// Binds, in the battle scene, the opponent's side: its camp's builder and its rooms (in place
    /// of the player's), the player's squads, the pool of the two deploy areas, the world widgets
    /// (the plunder bar over a room) and the battle's effects.
    /// </summary>
    public class DIBattleInstaller : MonoInstaller
    {
        public ObjectPool deployAreasPool;
        public PoolByType uiWidgets;
        public PoolByType battleFx;

        public override void InstallBindings()
        {
            Container.Bind<RivalCampSystem>().AsSingle();
            Container.Rebind<IWarehouse<RoomModel>>().To<RivalWarehouse<RoomModel>>().AsSingle();
            Container.Bind<IWarehouse<Squad>>().To<SquadsWarehouse>().AsSingle();
            Container.Bind<ObjectPool>().WithId("deployAreasPool").FromInstance(deployAreasPool);
            Container.Bind<PoolByType>().WithId("ui_widgets").FromInstance(uiWidgets);
            Container.Bind<PoolByType>().WithId("battle_fx").FromInstance(battleFx);
        }
    }
}
