namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    /**
	 * Model de uma melhoria de canhão na sala
	 */
    public class CannonImprovement : RoomImprovement
    {

        /// <summary>
        /// All state comes from the base constructor, which combines the template with the saved
        /// data.
        /// </summary>
        public CannonImprovement(RoomImprovementStaticModel template, RoomImprovementDynamicModel data) : base(template, data)
        {

        }
    }
}
