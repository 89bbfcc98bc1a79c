namespace Zaltanix.Kernel
{
	/// <summary>
	/// Sent on the global bus when the client and the server disagree; RestartManager restarts the
	/// game on it.
	/// </summary>
	public struct SyncErrorEvent : Zaltanix.Messaging.IMessageBusEvent
	{
		public int errorCode;

		public SyncErrorEvent(int newErrorCode)
		{
			errorCode = newErrorCode;
		}
	}
}
