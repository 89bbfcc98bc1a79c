namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    /**
	 * Model de uma melhoria de lança de granada na sala
	 */
    public class GrenadeLauncherImprovement : RoomImprovement
    {

        /// <summary>
        /// All state comes from the base constructor, which combines the template with the saved
        /// data.
        /// </summary>
        public GrenadeLauncherImprovement(RoomImprovementStaticModel template, RoomImprovementDynamicModel data) : base(template, data)
        {
        }
    }
}
