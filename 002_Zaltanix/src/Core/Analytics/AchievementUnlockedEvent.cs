/*
 * Carries one description string for an unlocked-achievement analytics event.
 */
namespace Zaltanix.Core.Analytics {
	public class AchievementUnlockedEvent : IEvent {
		public readonly string description;

		public AchievementUnlockedEvent(string newDescription) {
			description = newDescription;
		}
	}
}
