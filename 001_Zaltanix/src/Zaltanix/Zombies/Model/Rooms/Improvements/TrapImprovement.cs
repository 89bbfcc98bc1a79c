namespace Zaltanix.Zombies.Model.Rooms.Improvements
{
    /**
	 * Model de uma melhoria de armadilha na sala
	 */
    public class TrapImprovement : RoomImprovement
    {

        /// <summary>
        /// All state comes from the base constructor from template and saved data.
        /// </summary>
        public TrapImprovement(RoomImprovementStaticModel template, RoomImprovementDynamicModel data) : base(template, data)
        {

        }
    }
}
