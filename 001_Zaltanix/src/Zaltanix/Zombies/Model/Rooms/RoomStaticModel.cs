namespace Zaltanix.Zombies.Model.Rooms
{
    /// <summary>
    /// A room's template in the static catalog ("rooms"): its type, its size in grid cells, the improvements it can hold
    /// and the building template that gives its levels and costs, and how many characters it holds.
    /// </summary>
    public class RoomStaticModel
    {
        public string id;
        public string type;
        public string[] improvements;
        public string building_static_id;
        public int width;
        public int height;
        public int characters_slots;
    }
}
