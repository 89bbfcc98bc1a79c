/*
 * Shows the room only when its model is a Junkyard, otherwise Show returns early; the object must
 * also carry a ResourcesProduction component.
 */
using Zaltanix.Zombies.Model.Resources;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Utils.Behaviours.Rooms;
using UnityEngine;

namespace Zaltanix.Zombies.Views.Rooms {
	[RequireComponent(typeof(ResourcesProduction))]
	public class JunkyardView : RoomView {
		protected override void Show(RoomModel model) {
			Junkyard junkyard = model as Junkyard;
			if(junkyard == null) {
				return;
			}
			base.Show(model);
		}
	}
}
