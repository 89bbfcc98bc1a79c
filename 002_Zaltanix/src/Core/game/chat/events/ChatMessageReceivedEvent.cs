using Zaltanix.Messaging;

namespace zaltanix.core.game.chat.events
{
    /// <summary>
    /// New messages of the chat; Senders[i] sent Messages[i].
    /// </summary>
    public class ChatMessageReceivedEvent : IMessageBusEvent
    {
        public string[] Senders;

        public IChatMessage[] Messages;

        public ChatMessageReceivedEvent(string[] senders, IChatMessage[] messages)
        {
            Senders = senders;
            Messages = messages;
        }
    }
}
