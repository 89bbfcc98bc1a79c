using System;
using Zaltanix.Messaging;

namespace Zaltanix.Kernel
{
	/// <summary>
	/// The bus with an explicit global side; Subscribe and Notify come from IMessageBus.
	/// </summary>
	public interface IMessageBusGlobalSubscriber : IMessageBus
	{
		void SubscribeToGlobalBus<T>(Action<IMessageBusEvent> handlerToAdd);

		void UnSubscribeFromGlobalBus<T>(Action<IMessageBusEvent> handlerToRemove);
	}
}
