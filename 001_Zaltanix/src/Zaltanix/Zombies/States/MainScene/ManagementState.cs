using zaltanix.ui;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Utils.Behaviours.States;
using Zaltanix.Zombies.Utils.Input.Events;
using Zaltanix.Zombies.Views.Rooms;
using Zenject;

namespace Zaltanix.Zombies.States.MainScene
{
	/// <summary>
	/// The base camp at rest ("Management"): the state the scene goes back to after building or
	/// editing; leaving BuildingState for it cancels the placement. It shows the main menu, and a
	/// tap on a room opens that room's widget.
	/// </summary>
	public class ManagementState : State
	{
		public ContextualRoomWidget roomWidget;

		[Inject] private MenuProvider _menuProvider;
		[Inject] private BaseCampController _baseCampController;

		protected override void OnEnter()
		{
			_menuProvider.GetMenu<MainMenu>("UI_MainMenu", menu => menu.Show(false));
		}

		protected override void OnExit()
		{
			if (roomWidget != null && roomWidget.IsShown)
			{
				roomWidget.Hide(false);
			}
		}

		protected override void OnClickOnGrid(ClickOnGridEvent e)
		{
			RoomView room = _baseCampController.View.GetRoomViewFromGrid((int)e.position.x, (int)e.position.y);
			if (room != null && roomWidget != null)
			{
				roomWidget.Show(room.Model, false);
			}
		}
	}
}
