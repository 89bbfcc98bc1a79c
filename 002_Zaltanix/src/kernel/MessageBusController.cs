/*
 * Puts two injected buses behind one IMessageBus. Notify publishes to the global bus first and
 * then to the local one. Subscribe and UnSubscribe work only on the local bus, and the GlobalBus
 * methods only on the global one.
 */
using System;
using Zenject;

namespace Zaltanix.Kernel
{
	public class MessageBusController : IMessageBusGlobalSubscriber, Zaltanix.Messaging.IMessageBus, IDisposable
	{
		[Inject]
		private Zaltanix.Messaging.IMessageBus GlobalBus;

		[Inject]
		private Zaltanix.Messaging.IMessageBus LocalBus;



		#region IMessageBus implementation

		public void Notify<T> (Messaging.IMessageBusEvent data)
		{
			GlobalBus.Notify<T>(data);
			LocalBus.Notify<T>(data);
			
		}

		public void SubscribeToGlobalBus<T> (Action<Messaging.IMessageBusEvent> handlerToAdd)
		{
			GlobalBus.Subscribe<T>(handlerToAdd);
		}

		public void UnSubscribeFromGlobalBus<T> (Action<Messaging.IMessageBusEvent> handlerToRemove)
		{
			GlobalBus.UnSubscribe<T>(handlerToRemove);
		}
		public void Subscribe<T> (Action<Messaging.IMessageBusEvent> handlerToAdd)
		{
			LocalBus.Subscribe<T>(handlerToAdd);
		}

		public void UnSubscribe<T> (Action<Messaging.IMessageBusEvent> handlerToRemove)
		{
			LocalBus.UnSubscribe<T>(handlerToRemove);
		}

		internal void ClearLocalBus()
		{
			LocalBus.Dispose();
		}

		#endregion

		#region IDisposable implementation

		public void Dispose()
		{
			GlobalBus.Dispose();
			LocalBus.Dispose();

			// After Dispose the controller must not be used again, since both bus fields are null.
			GlobalBus = null;
			LocalBus = null;
		}

		#endregion
	}
}
