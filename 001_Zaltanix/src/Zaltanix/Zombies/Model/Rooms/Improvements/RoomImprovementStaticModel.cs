namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    /// <summary>
    /// An improvement's template in the static catalog ("roomImprovements"), with its per-level
    /// costs and health.
    /// </summary>
    public class RoomImprovementStaticModel
    {
        public string id;
        public string name;
        public string[] build_resource;
        public int[] build_cost;
        public int[] hp;
    }
}
