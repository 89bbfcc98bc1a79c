using Zenject;

namespace zaltanix.core.game.chat
{
    /// <summary>
    /// Creates the chat messages; the installer picks the message type.
    /// </summary>
    public class ChatMessageFactory : Factory<IChatMessage>
    {
    }
}
