using Newtonsoft.Json;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.chat
{
    /// <summary>
    /// Sends a chat message of the player.
    /// </summary>
    public class CallChatPublish : CallBase
    {
        [JsonIgnore]
        public string Message
        {
            set { AddParameter("Message", value); }
        }

        public CallChatPublish()
        {
            command = "/ChatService/Publish";
        }
    }
}
