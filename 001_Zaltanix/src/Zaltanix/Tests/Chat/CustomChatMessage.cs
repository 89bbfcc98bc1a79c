/*
 * Chat message subtype holding one integer, which its only constructor stores.
 */
using zaltanix.core.game.chat;

namespace Zaltanix.Tests.Chat
{
	public class CustomChatMessage : ChatMessage
	{
		public int superDuperValue;

		public CustomChatMessage(int superValue)
		{
			this.superDuperValue = superValue;
		}
	}
}
