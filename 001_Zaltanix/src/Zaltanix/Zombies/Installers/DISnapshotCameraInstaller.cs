/*
 * Makes the SnapshotCamera assigned in the inspector available for injection within this
 * container.
 */
using Zaltanix.Zombies.Utils;
using Zenject;

namespace Zaltanix.Zombies.Installers
{
    public class DISnapshotCameraInstaller : MonoInstaller
    {
        public SnapshotCamera camera;
        public override void InstallBindings()
        {
            Container.Bind<SnapshotCamera>().FromInstance(camera);
        }
    }
}
