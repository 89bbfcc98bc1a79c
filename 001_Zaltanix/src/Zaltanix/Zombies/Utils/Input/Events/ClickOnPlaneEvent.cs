using Zaltanix.Messaging;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Input.Events
{
    /// <summary>
    /// A tap on the ground plane outside the grid, at the world point it fell on.
    /// </summary>
    public class ClickOnPlaneEvent : IMessageBusEvent
    {
        public Vector3 position;
    }
}
