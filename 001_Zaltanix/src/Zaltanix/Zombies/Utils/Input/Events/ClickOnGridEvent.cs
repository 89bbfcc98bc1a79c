using Zaltanix.Messaging;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Input.Events
{
    /// <summary>
    /// A tap on the base camp's grid, at the grid cell it fell on.
    /// </summary>
    public class ClickOnGridEvent : IMessageBusEvent
    {
        public Vector2 position;
    }
}
