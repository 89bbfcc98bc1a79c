using System;
using Newtonsoft.Json;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls
{
    /// <summary>
    /// Asks the chat whether a user is online. A failed call counts as offline.
    /// </summary>
    public class ChatIsConnected : CallBase
    {
        public bool connected;

        public ChatIsConnected()
        {
            command = "/ChatService/IsConnected";
        }

        /// <summary>
        /// The server answers within timeout seconds or the check fails.
        /// </summary>
        public void IsUserConnected(string userId, float timeout, Action onConnected, Action onDisconnected)
        {
            AddParameter("UserId", userId);
            AddParameter("Timeout", timeout.ToString(System.Globalization.CultureInfo.InvariantCulture));
            Call(ok => { if (connected) onConnected(); else onDisconnected(); }, fail => onDisconnected());
        }

        public class Factory : CallCreator<ChatIsConnected> { }
    }
}
