/*
 * Registers building types with Zenject: the BuildingsController made with the installer is handed
 * out as is, BuildingSystem is one shared instance, and Building is unscoped.
 */
using zaltanix.buildings;
using Zenject;

namespace zaltanix.buildings
{
    public class DIBuildingInstaller : MonoInstaller<DIBuildingInstaller>
    {
        BuildingsController _buildings = new BuildingsController();
        public override void InstallBindings()
        {
            Container.Bind<Building>();
            Container.Bind<BuildingsController>().FromInstance(_buildings).AsSingle();
            Container.Bind<BuildingSystem>().AsSingle();
        }
    }
}
