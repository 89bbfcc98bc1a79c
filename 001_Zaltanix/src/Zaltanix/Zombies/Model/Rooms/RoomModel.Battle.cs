using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Zombies.Model.Characters;

namespace Zaltanix.Zombies.Model.Rooms
{
    /// <summary>
    /// What a battle and the tutorial read of a room: whether its warehouse is being plundered or
    /// has been, the characters that fight in its slots, and the sector its visitors head to.
    /// </summary>
    public partial class RoomModel
    {
        public bool isBeingPlundered;
        public bool hasBeenPlundered;

        private readonly List<Character> _fighters = new List<Character>();

        /// <summary>
        /// The fighters by slot; an empty slot is null.
        /// </summary>
        public IList<Character> Fighters
        {
            get { return _fighters; }
        }

        public int FightersCount
        {
            get { return _fighters.Count; }
        }

        /// <summary>
        /// The fighter in a slot, or null when the slot is empty or beyond the room's slots.
        /// </summary>
        public Character GetFighter(int slot)
        {
            if (slot < 0 || slot >= _fighters.Count)
            {
                return null;
            }
            return _fighters[slot];
        }

        /// <summary>
        /// The grid cell in the middle of the room's floor, e.g. a room at (4, 3) of width 4 gives (6, 3).
        /// </summary>
        public Vector2 ReturnMiddleSectorCoordsInGrid()
        {
            return new Vector2(X + Width / 2, Y);
        }
    }
}
