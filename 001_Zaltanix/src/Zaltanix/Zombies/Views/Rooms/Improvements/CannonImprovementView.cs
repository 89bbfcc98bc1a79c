using Zaltanix.Zombies.Model.Rooms.Improvements;

namespace Zaltanix.Zombies.Views.Rooms.Improvements
{
    /// <summary>
    /// A cannon in a room: it keeps shooting while it has an intruder in sight.
    /// </summary>
    public class CannonImprovementView : RoomImprovementView
    {
        protected override void Show(RoomImprovement model)
        {
            // Any other model leaves the view unshown.
            if (!(model is CannonImprovement))
            {
                return;
            }

            attackAsCycle = true;
            base.Show(model);
        }
    }
}
