namespace zaltanix.core.game.chat
{
    /// <summary>
    /// A chat message as the chat sends and receives it.
    /// </summary>
    public interface IChatMessage
    {
        string SenderId { get; set; }

        string MessageText { get; set; }

        int Elo { get; set; }

        /// <summary>
        /// Server time of the message, in seconds.
        /// </summary>
        int TimeStamp { get; set; }
    }
}
