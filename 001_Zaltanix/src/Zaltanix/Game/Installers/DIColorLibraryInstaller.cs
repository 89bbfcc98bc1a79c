/*
 * Injects the ColorLibrary assigned in the Inspector as IColorLibrary, handing out that one
 * instance instead of creating a new one.
 */
using Zaltanix.Core.Game.Utils;

using Zenject;

namespace Zaltanix.Game.Installers
{
    public class DIColorLibraryInstaller : MonoInstaller
    {
        public ColorLibrary colorLibrary;

        public override void InstallBindings()
        {
            Container.Bind<IColorLibrary>().To<ColorLibrary>().FromInstance(colorLibrary).AsSingle();
        }
    }
}
