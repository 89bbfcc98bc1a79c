using UnityEngine;

namespace Zaltanix.Zombies.Model.Rooms
{
    /// <summary>
    /// What a battle and the tutorial read of a room: whether its warehouse is being plundered or
    /// has been, and the sector its visitors head to.
    /// </summary>
    public partial class RoomModel
    {
        public bool isBeingPlundered;
        public bool hasBeenPlundered;

        /// <summary>
        /// The grid cell in the middle of the room's floor, e.g. a room at (4, 3) of width 4 gives (6, 3).
        /// </summary>
        public Vector2 ReturnMiddleSectorCoordsInGrid()
        {
            return new Vector2(X + Width / 2, Y);
        }
    }
}
