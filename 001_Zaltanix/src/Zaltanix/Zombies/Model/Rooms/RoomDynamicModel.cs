namespace Zaltanix.Zombies.Model.Rooms
{
    /// <summary>
    /// One of the player's rooms as the player's state holds it ("rooms"): its template and its
    /// cell in the base camp grid, and the ids of the characters assigned to it, in slot order.
    /// </summary>
    public class RoomDynamicModel
    {
        public string id;
        public string templateId;
        public int x;
        public int y;
        public string[] characters;
    }
}
