/*
 * Carries a description for a social share analytics event.
 */
namespace Zaltanix.Core.Analytics
{
	public class SocialShareEvent : IEvent
	{
		public readonly string description;

		public SocialShareEvent(string newDescription)
		{
			description = newDescription;
		}
	}
}
