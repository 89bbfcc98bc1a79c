/*
 * Gives every IJsonSystem request in the container one shared JsonSystem instance.
 */
using zaltanix.json;
using Zenject;

public class DIJsonInstaller : MonoInstaller
{
	public override void InstallBindings()
	{
		Container.Bind<IJsonSystem>().To<JsonSystem>().AsSingle();
	}
}
