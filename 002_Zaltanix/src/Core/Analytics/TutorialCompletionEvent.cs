/*
 * Records completion of the tutorial with the given ID.
 */
namespace Zaltanix.Core.Analytics
{
	public class TutorialCompletionEvent : IEvent
	{
		public readonly string tutorialId;
		/// <summary>
		/// The constructor never sets this, so every instance reports success.
		/// </summary>
		public readonly bool success = true;

		public TutorialCompletionEvent(string newTutorialId)
		{
			tutorialId = newTutorialId;
		}
	}
}
