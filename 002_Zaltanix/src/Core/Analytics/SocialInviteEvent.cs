/*
 * Carries a description for a social invite analytics event.
 */
namespace Zaltanix.Core.Analytics
{
	public class SocialInviteEvent : IEvent
	{
		public readonly string description;

		public SocialInviteEvent(string newDescription)
		{
			description = newDescription;
		}
	}
}
