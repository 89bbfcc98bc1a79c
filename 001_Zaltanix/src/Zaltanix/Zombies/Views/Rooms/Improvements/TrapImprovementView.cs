/*
 * Shows only TrapImprovement models and makes each a one-shot attacker by clearing attackAsCycle
 * before the base Show; any other model is left unshown.
 */
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using UnityEngine;

namespace Zaltanix.Zombies.Views.Rooms.Improvements
{
    public class TrapImprovementView : RoomImprovementView
    {

        protected override void Show(RoomImprovement model)
        {
            if (!(model is TrapImprovement))
            {
                return;
            }

            attackAsCycle = false;
            base.Show(model);
        }
    }
}
