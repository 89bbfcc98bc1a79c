using Newtonsoft.Json;

namespace zaltanix.core.game.chat
{
    /// <summary>
    /// The core chat message; the game extends it with its own data.
    /// </summary>
    public class ChatMessage : IChatMessage
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("senderId")]
        public string SenderId { get; set; }

        [JsonProperty("message")]
        public string MessageText { get; set; }

        /// <summary>
        /// Zero-based level of the sender.
        /// </summary>
        [JsonProperty("level")]
        public int Level { get; set; }

        [JsonProperty("elo")]
        public int Elo { get; set; }

        [JsonProperty("timeStamp")]
        public int TimeStamp { get; set; }

        public ChatMessage()
        {
        }
    }
}
