/*
 * Declares an OnMovementEnds message-bus event that carries no data.
 */
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours
{
    public static class LocomotionEvents
    {
        public class OnMovementEnds : Messaging.IMessageBusEvent
        {

        }
    }
}
