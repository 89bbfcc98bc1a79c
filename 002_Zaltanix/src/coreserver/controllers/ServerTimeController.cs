using System;
using UnityEngine;
using Zenject;
using Zaltanix.Kernel;
using Zaltanix.Messaging;

namespace zaltanix.coreserver.controllers
{
    /// <summary>
    /// The server's clock: the last time the server gave (each answer of the web engine sets it),
    /// moved on by the time passed since. Each tick that enters a new server second publishes
    /// SecondElapsedEvent.
    /// </summary>
    public class ServerTimeController : ITickable
    {
        public class SecondElapsedEvent : IMessageBusEvent
        {
            public int Time;

            public SecondElapsedEvent(int time)
            {
                Time = time;
            }
        }

        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        [Inject]
        private IMessageBusGlobalSubscriber _messageBus;

        private long _serverTimestamp = (long)(DateTime.UtcNow - Epoch).TotalSeconds;
        private float _receivedAt = Time.realtimeSinceStartup;
        private int _lastSecond;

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

        public void Tick()
        {
            int now = GetServerTimestamp();
            if (now != _lastSecond)
            {
                _lastSecond = now;
                _messageBus.Notify<SecondElapsedEvent>(new SecondElapsedEvent(now));
            }
        }
    }
}
