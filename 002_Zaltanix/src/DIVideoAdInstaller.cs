/*
 * Binds the inspector-assigned settings asset and ad system as single instances in the Zenject
 * container, so [Inject] fields of those types receive them.
 */
using zaltanix.video;
using Zenject;

public class DIVideoAdInstaller : MonoInstaller
{
	public SuperSonicSettings superSonicSettings;

	public VideoAdSystem videoAdSystem;

	public override void InstallBindings()
	{
		Container.Bind<SuperSonicSettings>().FromInstance(superSonicSettings).AsSingle();
		Container.Bind<VideoAdSystem>().FromInstance(videoAdSystem).AsSingle();
	}
}
