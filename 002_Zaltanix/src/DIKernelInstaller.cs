/*
 * Registers the settings, kernel, restart manager, notification API and game settings assigned in
 * the inspector as container instances, so classes that inject them receive these exact objects,
 * and binds the log filter.
 */
using UnityEngine;
using Zenject;
using zaltanix.kernel;
using zaltanix.corebase;
using Zaltanix.Messaging;
using zaltanix.taskmanager;
using haxe.root;
using zaltanix.corebase.user;
using Zaltanix.Kernel;
using zaltanix.localpushnotification;

public class DIKernelInstaller : MonoInstaller
{
  public KernelSettings settings;
  public RestartManager restartManager;
  public Kernel kernel;
  public LocalPushNotificationApi notificationApi;
  public GameSettings gameSettings;

	public override void InstallBindings()
	{
    // Lets other code inject this container itself by asking for a DiContainer with the id
    // "MainContainer".
    Container.Bind<DiContainer>().WithId("MainContainer").FromInstance(Container).AsSingle();
    
    Container.Bind<KernelSettings>().FromInstance(settings).AsSingle();
    Container.Bind<Kernel>().FromInstance(kernel).AsSingle();
    Container.Bind<RestartManager>().FromInstance(restartManager).AsSingle();
    Container.Bind<GameSettings>().FromInstance(gameSettings);

    Container.Bind<LocalPushNotificationApi>().FromInstance(notificationApi).AsSingle();

    // ILogFilter resolves to one shared SimpleLogFilter for the whole container.
    Container.Bind<ILogFilter>().To<SimpleLogFilter>().AsSingle();
	}
}
