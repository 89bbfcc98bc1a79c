namespace zaltanix.buildings
{
    /// <summary>
    /// A building the player owns: level -1 until its first construction finishes; bIsBuilding is 1
    /// while a construction or an upgrade runs.
    /// </summary>
    public class BuildingDynamicModel
    {
        public string templateId;

        public int level = -1;
        public int bIsBuilding;

        /// <summary>
        /// The level the running build reaches, and when it started and ends (seconds).
        /// </summary>
        public int targetLevel;
        public int buildStartTime;
        public int buildEndTime;

        /// <summary>
        /// Produced and not collected yet; production counts from lastProductionTime, and the
        /// fraction of a unit produced so far is kept for the next count.
        /// </summary>
        public int storedResources;
        public int lastProductionTime;
        public double productionRemainder;

        /// <summary>
        /// When the last boost started; -1 when never boosted.
        /// </summary>
        public int boostStartTime = -1;
    }
}
