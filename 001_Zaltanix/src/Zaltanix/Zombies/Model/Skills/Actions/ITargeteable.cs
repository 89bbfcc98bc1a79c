using Zaltanix.Zombies.Behaviours;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Utils.Behaviours;
using UnityEngine;

namespace Zaltanix.Zombies.Model.Skills.Actions
{
    /// <summary>
    /// Something units can see and attack: a character, a room defence or a door.
    /// </summary>
    public interface ITargeteable : IFactionRelated
    {
        Vector3 Position { get; }
        HealthLogic Health { get; }
        StatusEffectLogic StatusEffect { get; }
        bool IsVisible { get; }
        int RoomGridX { get; }
        int RoomGridY { get; }
        ETargeteableType TargeteableType { get; }
        AIEntityController AiController { get; }
    }
}
