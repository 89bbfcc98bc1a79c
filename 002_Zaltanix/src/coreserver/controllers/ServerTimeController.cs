using System;
using UnityEngine;

namespace zaltanix.coreserver.controllers
{
    /// <summary>
    /// The server's clock: the last time the server gave, moved on by the time passed since.
    /// </summary>
    public class ServerTimeController
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private long _serverTimestamp = (long)(DateTime.UtcNow - Epoch).TotalSeconds;
        private float _receivedAt = Time.realtimeSinceStartup;

        public void SetServerTime(long timestamp)
        {
            _serverTimestamp = timestamp;
            _receivedAt = Time.realtimeSinceStartup;
        }

        public int GetServerTimestamp()
        {
            return (int)(_serverTimestamp + (long)(Time.realtimeSinceStartup - _receivedAt));
        }

        public DateTime GetServerTime()
        {
            return Epoch.AddSeconds(GetServerTimestamp());
        }
    }
}
