namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    /// <summary>
    /// One of the player's improvements as the player's state holds it ("roomImprovements"): its
    /// template, level, the room it stands in and its slot there.
    /// </summary>
    public class RoomImprovementDynamicModel
    {
        public string id;
        public string templateId;
        public int level;
        public string roomId;
        public int index;
    }
}
