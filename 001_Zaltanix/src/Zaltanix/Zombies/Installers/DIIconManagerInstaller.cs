/*
 * Exposes the IconManager reference assigned in the inspector through the container; AsCached
 * returns that same instance to every request.
 */
using Zaltanix.Zombies.Utils.Data;
using Zenject;

namespace Zaltanix.Zombies.Installers
{
    public class DIIconManagerInstaller : MonoInstaller
    {
        public IconManager iconManager;
        public override void InstallBindings()
        {
            Container.Bind<IconManager>().FromInstance(iconManager).AsCached();
        }
    }
}
