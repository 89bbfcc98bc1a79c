/*
 * Parameterless marker event; only its type matters to the providers.
 */
namespace Zaltanix.Core.Analytics
{
	public class CompleteRegistrationEvent : IEvent
	{
		public CompleteRegistrationEvent() { }
	}
}
