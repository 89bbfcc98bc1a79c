using Zaltanix.Messaging;

namespace Zaltanix.Core.Game.Kernel.Event
{
    /// <summary>
    /// Published when a scene is left; assets loaded for that scene are released.
    /// </summary>
    public class ExitSceneEvent : IMessageBusEvent
    {
    }
}
