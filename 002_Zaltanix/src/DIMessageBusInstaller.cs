/*
 * Binds the message bus in Zenject: code that resolves IMessageBus or IMessageBusGlobalSubscriber
 * gets MessageBusController, and only the controller's own bus fields receive plain MessageBus
 * objects.
 */
using Zaltanix;
using UnityEngine;
using Zenject;
using Zaltanix.Messaging;
using Zaltanix.Kernel;

public class DIMessageBusInstaller : MonoInstaller
{
	public override void InstallBindings ()
	{
		Container.Bind<IMessageBus>().To<MessageBus>().WhenInjectedInto<MessageBusController>().NonLazy();
		Container.Bind<IMessageBus>().To<MessageBusController>().AsSingle().NonLazy();
		Container.Bind<IMessageBusGlobalSubscriber>().To<MessageBusController>().AsSingle();
	}
}
