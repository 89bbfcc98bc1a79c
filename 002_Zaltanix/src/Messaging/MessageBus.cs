/*
 * Keeps one multicast delegate per type argument T in a dictionary and invokes it when Notify is
 * called. Subscribe combines handlers into that delegate. UnSubscribe removes them and drops the
 * key once none remain. Notify unsubscribes any handler that throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Messaging
{
    public class MessageBus : IMessageBus, IDisposable
    {
        /// <summary>
        /// The key is typeof(T) from the call, not the runtime type of the event, so
        /// Notify&lt;A&gt; reaches only handlers registered with Subscribe&lt;A&gt;.
        /// </summary>
        private Dictionary<Type, Action<IMessageBusEvent>> handlers;

        public MessageBus()
        {
            handlers = new Dictionary<Type, Action<IMessageBusEvent>>();
        }

        public void Subscribe<T>(Action<IMessageBusEvent> handlerToAdd)
        {
            Action<IMessageBusEvent> handlerList;

            Type key = typeof(T);
            if (handlers.TryGetValue(key, out handlerList))
            {
                // Delegates are immutable, so the combined delegate must be written back;
                // subscribing the same handler twice makes it run twice per notification.
                handlers[key] = handlerList + handlerToAdd;
            }
            else
            {
                handlers.Add(key, handlerToAdd);
            }
        }

        public void UnSubscribe<T>(Action<IMessageBusEvent> handlerToRemove)
        {
            Action<IMessageBusEvent> handlerList;
            Type key = typeof(T);

            if (handlers.TryGetValue(key, out handlerList))
            {
                handlers[key] = handlerList - handlerToRemove;
                // Removing the last handler yields null, and the key is then dropped so
                // Contains<T> and Count report only types with live handlers.
                if (handlers[key] == null)
                {
                    handlers.Remove(key);
                }
            }
        }

        public bool Contains<T>()
        {
            return handlers.ContainsKey(typeof(T));
        }

        public void Notify<T>(IMessageBusEvent data)
        {
            Action<IMessageBusEvent> callback;
            Type key = typeof(T);

            if (handlers.TryGetValue(key, out callback))
            {
                // The invocation list is a snapshot, so unsubscribing a failing handler below does
                // not disturb this loop.
                Delegate[] delegates = callback.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    try
                    {
                        delegates[i].DynamicInvoke(new object[] { data });
                    }
                    catch (Exception)
                    {
                        // A handler that throws is removed from T's list and is not called on
                        // later notifications.
                        UnSubscribe<T>(delegates[i] as Action<IMessageBusEvent>);
                    }
                }
            }
        }

        public int Count()
        {
            return handlers.Count;
        }

        public void Clear()
        {
            handlers.Clear();
        }

        public void Dispose()
        {
            handlers.Clear();
            handlers = null;
        }
    }
}
