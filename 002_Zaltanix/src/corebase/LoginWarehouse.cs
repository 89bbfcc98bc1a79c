using Zenject;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using zaltanix.kernel;

namespace zaltanix.corebase
{
	/// <summary>
	/// A warehouse of what the local player's state holds: filled when it is injected and again
	/// after each login.
	/// </summary>
	public abstract class LoginWarehouse<T> : DataWarehouse<T>
	{
		[Inject]
		private void OnInject(IMessageBusGlobalSubscriber messageBus)
		{
			Rebuild(null);
			messageBus.SubscribeToGlobalBus<LoginOkEvent>(Rebuild);
		}

		private void Rebuild(IMessageBusEvent loginOk)
		{
			Clear();
			Fill();
		}

		/// <summary>
		/// Registers the objects of the player's state.
		/// </summary>
		protected abstract void Fill();
	}
}
