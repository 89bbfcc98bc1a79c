using Zaltanix.Zombies.Model.Rooms.Improvements;

namespace Zaltanix.Zombies.Views.Rooms.Improvements
{
    /// <summary>
    /// A machine gun in a room: it keeps shooting while it has an intruder in sight.
    /// </summary>
    public class MachinegunImprovementView : RoomImprovementView
    {
        protected override void Show(RoomImprovement model)
        {
            // Any other model leaves the view unshown.
            if (!(model is MachinegunImprovement))
            {
                return;
            }

            attackAsCycle = true;
            base.Show(model);
        }
    }
}
