using zaltanix.corebase;
using Zenject;

namespace Zaltanix.Game.Installers
{
    /// <summary>
    /// Binds the game's static catalog, also as the core's IGameStaticModel.
    /// </summary>
    public class DIGameModelInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<GameStaticModel>().AsSingle();
            Container.Bind<IGameStaticModel>().To<GameStaticModel>().FromResolve();
        }
    }
}
