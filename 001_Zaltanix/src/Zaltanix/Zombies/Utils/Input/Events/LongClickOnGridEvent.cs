using Zaltanix.Messaging;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Input.Events
{
    /// <summary>
    /// A long press on the base camp's grid, at the grid cell it fell on.
    /// </summary>
    public class LongClickOnGridEvent : IMessageBusEvent
    {
        public Vector2 position;
    }
}
