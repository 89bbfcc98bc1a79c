/*
 * Chat message model that adds IModel to the core chat message and declares its own settable
 * string Id.
 */
using Zaltanix.Frameworks.MVC;
using zaltanix.core.game.chat;

namespace Zaltanix.Zombies.Model.Chat
{
    /**
	 * Model da mensagem de chat
	 */
    public class ChatMessage : zaltanix.core.game.chat.ChatMessage, IModel
    {
        public ChatMessage()
        {

        }

        new public string Id { get; set; }
    }
}
