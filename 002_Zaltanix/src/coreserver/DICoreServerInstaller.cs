using Zenject;
using zaltanix.coreserver;
using zaltanix.coreserver.controllers;

/// <summary>
/// Binds the server settings asset and the server clock.
/// </summary>
public class DICoreServerInstaller : MonoInstaller
{
	public CoreServerSettings settings;

	public override void InstallBindings()
	{
		Container.Bind<CoreServerSettings>().FromInstance(settings).AsSingle();
		Container.Bind<ServerTimeController>().AsSingle();
	}
}
