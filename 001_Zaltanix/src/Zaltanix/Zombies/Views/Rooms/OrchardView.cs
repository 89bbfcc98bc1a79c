/*
 * Shows the room only when its model is an Orchard, otherwise Show returns early; the object must
 * carry a ResourcesCombinedProduction component.
 */
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Resources;
using Zaltanix.Zombies.Utils.Behaviours.Rooms;
using UnityEngine;

namespace Zaltanix.Zombies.Views.Rooms
{
    [RequireComponent(typeof(ResourcesCombinedProduction))]
    public class OrchardView : RoomView
    {
        protected override void Show(RoomModel model) {
            Orchard orchard = model as Orchard;
            if(orchard == null) {
                return;
            }
            base.Show(model);
        }
    }
}
