/*
 * Binds IAssetProvider to a single AssetManager, which NonLazy creates at install time.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zenject;

public class DIBundleInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
		Container.Bind<IAssetProvider>().To<AssetManager>().AsSingle().NonLazy();
	}
}
