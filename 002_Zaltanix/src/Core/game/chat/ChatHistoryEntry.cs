namespace zaltanix.core.game.chat
{
    /// <summary>
    /// One message of the chat history and who sent it.
    /// </summary>
    public class ChatHistoryEntry
    {
        public string SenderId;

        public IChatMessage Message;

        public ChatHistoryEntry(IChatMessage message)
        {
            SenderId = message.SenderId;
            Message = message;
        }
    }
}
