using Zaltanix.Zombies.Data.Map;
using UnityEngine;
using DG.Tweening;
using Zenject;
using Zaltanix.Core.Event;
using Zaltanix.Multiplayer;
using Zaltanix.Zombies.Data.Spawners;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Utils.Behaviours.Sensors;

namespace Zaltanix.Zombies.Utils.Behaviours
{
    /// <summary>
    /// Message bus events for locomotion; OnMovementEnds carries no data.
    /// </summary>
    public static class LocomotionEvents
    {
        public class OnMovementEnds : Messaging.IMessageBusEvent
        {

        }
    }
}
