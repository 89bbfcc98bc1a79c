namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    /**
	 * Model de uma melhoria de metralhadora na sala
	 */
    public class MachinegunImprovement : RoomImprovement
    {

        /// <summary>
        /// All state comes from the base constructor, which combines the template with the saved
        /// data.
        /// </summary>
        public MachinegunImprovement(RoomImprovementStaticModel template, RoomImprovementDynamicModel data) : base(template, data)
        {

        }
    }
}
