/*
 * Keeps the chat history by polling. ReadMessages asks the server for the messages since the last
 * kept timestamp. Both OnMessages and OnDisconnected clear the pending flag and schedule the next
 * read RefreshInterval seconds later, so Update never starts a read while another is pending.
 * OnMessages turns each JSON item into a message from the factory, keeps only those newer than the
 * mark, and announces them on the message bus.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Zenject;
using Zaltanix.Messaging;
using zaltanix.core.game.chat.events;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.chat;
using zaltanix.json;

namespace zaltanix.core.game.chat
{
    /// <summary>
    /// The global chat. On start it reads the history from the server and announces the connection;
    /// then every RefreshInterval seconds it reads the newer messages and announces them. A failed
    /// read announces the disconnection; the next good one connects again.
    /// </summary>
    public class ChatController : MonoBehaviour
    {
        [Inject] private DiContainer _container;
        [Inject] private IMessageBus _messageBus;
        [Inject] private IJsonSystem _jsonSystem;
        [Inject] private ChatSettings _chatSettings;
        [Inject] private ChatMessageFactory _chatMessageFactory;

        /// <summary>
        /// Newest first.
        /// </summary>
        private List<ChatHistoryEntry> _messages = new List<ChatHistoryEntry>();

        /// <summary>
        /// Timestamp of the last kept message. It starts at zero and only moves when a read brings
        /// newer messages.
        /// </summary>
        private int _lastTimeStamp;
        private float _nextRefresh;
        private bool _reading;

        public bool IsConnected { get; private set; }

        private void Start()
        {
            ReadMessages();
        }

        private void Update()
        {
            if (!_reading && Time.time >= _nextRefresh)
                ReadMessages();
        }

        /// <summary>
        /// The history, newest message first.
        /// </summary>
        public List<ChatHistoryEntry> GetMessages()
        {
            return _messages;
        }

        public void PublishMessage(string message)
        {
            var call = _container.Instantiate<CallChatPublish>();
            call.Message = message;
            // Success does nothing here and a failure is only logged; neither touches IsConnected
            // or the history.
            call.Call(ok => { }, fail => Debug.LogWarning("#CHAT# Message not sent, error " + fail.errorCode));
        }

        private void ReadMessages()
        {
            _reading = true;
            var call = _container.Instantiate<CallChatMessages>();
            call.Since = _lastTimeStamp;
            call.Call(ok => OnMessages(call.messages), fail => OnDisconnected());
        }

        private void OnMessages(List<JObject> data)
        {
            _reading = false;
            _nextRefresh = Time.time + _chatSettings.RefreshInterval;

            var senders = new List<string>();
            var messages = new List<IChatMessage>();
            foreach (var item in data ?? new List<JObject>())
            {
                var message = _chatMessageFactory.Create();
                _jsonSystem.PopulateObject(item.ToString(), message);
                // The server may send again what was read before; only newer messages count.
                if (message.TimeStamp <= _lastTimeStamp)
                    continue;
                senders.Add(message.SenderId);
                messages.Add(message);
                // Each kept message goes to the front, so within one batch the last one read ends
                // up first.
                _messages.Insert(0, new ChatHistoryEntry(message));
            }
            // The mark becomes the timestamp of the last kept message in batch order: kept 10, 12
            // and 15 leave it at 15.
            if (messages.Count > 0)
                _lastTimeStamp = messages[messages.Count - 1].TimeStamp;

            // A success while disconnected, the first read included, announces only the
            // connection, even when it brought messages; those messages still enter the history.
            if (!IsConnected)
            {
                IsConnected = true;
                _messageBus.Notify<ChatConnectEvent>(new ChatConnectEvent());
            }
            else if (messages.Count > 0)
            {
                _messageBus.Notify<ChatMessageReceivedEvent>(new ChatMessageReceivedEvent(senders.ToArray(), messages.ToArray()));
            }
        }

        private void OnDisconnected()
        {
            _reading = false;
            _nextRefresh = Time.time + _chatSettings.RefreshInterval;
            // Only the change from connected to disconnected is announced; further failures stay
            // silent.
            if (IsConnected)
            {
                IsConnected = false;
                _messageBus.Notify<ChatDisconnectEvent>(new ChatDisconnectEvent());
            }
        }
    }
}
