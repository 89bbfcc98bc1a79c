using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.chat
{
    /// <summary>
    /// Reads the chat messages newer than Since (all of them from 0), oldest first.
    /// </summary>
    public class CallChatMessages : CallBase
    {
        public List<JObject> messages;

        [JsonIgnore]
        public int Since
        {
            set { AddParameter("Since", value.ToString()); }
        }

        public CallChatMessages()
        {
            command = "/ChatService/Messages";
        }
    }
}
