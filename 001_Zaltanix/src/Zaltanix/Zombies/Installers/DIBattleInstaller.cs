using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Utils.Data;
using Zenject;

namespace Zaltanix.Zombies.Installers
{
    /// <summary>
    /// Binds, in the battle scene, the battle's state, the pool of the two deploy areas, the world
    /// widgets (the plunder bar over a room) and the battle's effects.
    /// </summary>
    public class DIBattleInstaller : MonoInstaller
    {
        public BattleController battleController;
        public ObjectPool deployAreasPool;
        public PoolByType uiWidgets;
        public PoolByType battleFx;

        public override void InstallBindings()
        {
            Container.Bind<BattleController>().FromInstance(battleController);
            Container.Bind<ObjectPool>().WithId("deployAreasPool").FromInstance(deployAreasPool);
            Container.Bind<PoolByType>().WithId("ui_widgets").FromInstance(uiWidgets);
            Container.Bind<PoolByType>().WithId("battle_fx").FromInstance(battleFx);
        }
    }
}
