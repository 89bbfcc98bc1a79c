namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    /// <summary>
    /// An improvement's template in the static catalog ("roomImprovements"), with its per-level
    /// costs and health. type is "trap", "walls" or "crate" (ERoomImprovementType), position "ground"
    /// or "ceiling" (the row of the room it stands in); a weapon's per-level attack figures follow.
    /// </summary>
    public class RoomImprovementStaticModel
    {
        public string id;
        public string name;
        public string[] build_resource;
        public int[] build_cost;
        public int[] hp;
        public string type;
        public string position;
        public float[] attack_duration;
        public float[] range_of_attack;
        public float[] range_of_sight;
        public float[] damage;
    }
}
