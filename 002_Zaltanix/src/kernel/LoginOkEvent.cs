namespace zaltanix.kernel
{
	/// <summary>
	/// Published once the server accepted the login and the models hold the player's data.
	/// </summary>
	public struct LoginOkEvent : Zaltanix.Messaging.IMessageBusEvent
	{
	}
}
