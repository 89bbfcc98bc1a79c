/*
 * Declares the bus contract: handlers subscribe, unsubscribe and are notified per type argument T,
 * and events travel as IMessageBusEvent markers.
 */
using System;

namespace Zaltanix.Messaging
{
	public interface IMessageBus : IDisposable
	{
		void Subscribe<T> (Action<IMessageBusEvent> handlerToAdd);

		void UnSubscribe<T> (Action<IMessageBusEvent> handlerToRemove);

		void Notify<T> (IMessageBusEvent data);
	}

	public interface IMessageBusEvent
	{
	}

	public interface IScopedMessageBusSubscriber
    {
        void UnSubscribeAll();
	}
}
