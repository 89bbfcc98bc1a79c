namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    /// <summary>
    /// One of the player's improvements as the player's state holds it ("roomImprovements"): its
    /// template, level, the room it stands in, its slot there, its cell in the room and where it
    /// faces.
    /// </summary>
    public class RoomImprovementDynamicModel
    {
        public string id;
        public string templateId;
        public int level;
        public string roomId;
        public int index;
        public int x;
        public int y;
        public RoomImprovement.EOrientation orientation;
    }
}
