using System.Linq;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Utils.Behaviours.States;
using Zaltanix.Zombies.Utils.Input.Events;
using Zenject;

namespace Zaltanix.Zombies.States.MainScene
{
	/// <summary>
	/// A room's info ("RoomInfo"), entered for BaseCampView.SelectedRoom (the room widget's modify
	/// button): the room's info overlay shows while the player works on its gadgets. A tap on one of
	/// its gadgets edits them with that one lifted (EditImprovements); a tap on a free cell of it
	/// places the first gadget of its template it does not hold yet (BuildImprovements). Both come
	/// back here when saved or cancelled. A tap outside the room goes back to management.
	/// </summary>
	public class RoomInfoState : State
	{
		[Inject] private BaseCampController _baseCampController;
		[Inject] private RoomInfoOverlayController _roomInfoOverlayController;

		protected override void OnEnter()
		{
			_roomInfoOverlayController.Show(_baseCampController.View.SelectedRoom);
		}

		protected override void OnExit()
		{
			_roomInfoOverlayController.FreeView();
		}

		protected override void OnClickOnGrid(ClickOnGridEvent e)
		{
			RoomModel room = _baseCampController.View.SelectedRoom;
			int x = (int)e.position.x - room.X;
			int y = (int)e.position.y - room.Y;
			if (x < 0 || y < 0 || x >= room.Width || y >= room.Height)
			{
				_baseCampController.View.EnterManagementMode();
				return;
			}

			var states = _baseCampController.View.statesController;
			RoomImprovement gadget = room.GetImprovement(x, y);
			if (gadget != null)
			{
				var edit = states.states.OfType<EditImprovementsState>().First();
				edit.RoomToEdit = room;
				edit.TargetGadget = gadget.Template.id;
				states.ChangeState(edit.Id);
				return;
			}

			string missing = room.Template.improvements.FirstOrDefault(id => !room.Improvements.Any(i => i != null && i.Template.id == id));
			if (missing != null)
			{
				var build = states.states.OfType<BuildImprovementsState>().First();
				build.RoomToEdit = room;
				build.TargetGadget = missing;
				states.ChangeState(build.Id);
			}
		}

		protected override void OnClickOnPlane(ClickOnPlaneEvent e)
		{
			_baseCampController.View.EnterManagementMode();
		}
	}
}
