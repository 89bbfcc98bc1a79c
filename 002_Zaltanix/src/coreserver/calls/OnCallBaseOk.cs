using Zaltanix.Messaging;

namespace zaltanix.coreserver.calls
{
	/// <summary>
	/// Published on the bus after each call the server accepted.
	/// </summary>
	public class OnCallBaseOk : IMessageBusEvent
	{
		public CallBase call;

		public OnCallBaseOk(CallBase call)
		{
			this.call = call;
		}
	}
}
