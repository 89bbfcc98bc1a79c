/*
 * Shows the build-improvements menu for one room, targeted at RoomToEdit, TargetGadget and the
 * instant-build flag, and zooms the camera onto that room's centre with camera movement locked.
 * While the state is active, the base camp's grid mouse handler is unsubscribed and deactivated,
 * and grid clicks reach the menu through OnClickOnGrid. OnExit undoes these steps in reverse
 * order. The public fields must be set before entering, because OnEnter reads the room's position
 * and size straight away.
 */
using zaltanix.ui;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using DG.Tweening;
using Zaltanix.Zombies.Utils.Behaviours.States;
using Zaltanix.Zombies.Utils.Input.Events;
using UnityEngine;
using Zenject;
using BaseCampDoorsSystem = Zaltanix.Zombies.Systems.BaseCampDoorsSystem;

namespace Zaltanix.Zombies.States.MainScene
{
	public class BuildImprovementsState : State
	{
		[Inject] private MenuProvider _menuProvider;
		[Inject] private BaseCampController _baseCampController;

		[Inject] private RoomController _roomsController;
		[Inject] private RoomImprovementsController _roomImprovementsController;
		[Inject] private RoomSystem _roomSystem;

		[Inject(Id = "mainCamera")] private CameraBoxedZoom _camera;

		public RoomModel RoomToEdit;
		public string TargetGadget;
		public bool ShouldBuildInstantly;

		private BuildImprovementsMenu _roomImprovementsMenu;

		protected override void OnEnter()
		{
			// _roomImprovementsMenu is assigned only inside this callback, so OnExit and
			// OnClickOnGrid depend on the callback having already run.
			_menuProvider.GetMenu<BuildImprovementsMenu>("UI_BuildImprovementsMenu", menu =>
			{
				_roomImprovementsMenu = menu;
				_roomImprovementsMenu.Initialize();
				_roomImprovementsMenu.SetTarget(RoomToEdit, TargetGadget);
				_roomImprovementsMenu.SetBuildInstantly(ShouldBuildInstantly);
				_roomImprovementsMenu.Show(false);
			});

			_baseCampController.View.mouseToGrid.UnsubscribeToEvents();
			_baseCampController.View.mouseToGrid.gameObject.SetActive(false);

			var worldPosition =
				_baseCampController.View.mouseToGrid.ConvertToWorldPosition(RoomToEdit.X, RoomToEdit.Y);
			// Moves from the room's origin cell by half the room's size in cells, so a room 3
			// cells wide on 2-unit cells shifts 3 units along x and lands on its centre.
			worldPosition.x += (RoomToEdit.Width / 2f) * _baseCampController.View.mouseToGrid.cellWidth;
			worldPosition.y += (RoomToEdit.Height / 2f) * _baseCampController.View.mouseToGrid.cellHeight;
			_camera.FocusOnPoint(worldPosition, 14.25f, 0.5f);
			_camera.DisableMovement();
		}

		protected override void OnExit()
		{
			_baseCampController.View.mouseToGrid.SubscribeToEvents();
			_baseCampController.View.mouseToGrid.gameObject.SetActive(true);

			_roomImprovementsMenu.Hide(false);

			_camera.EnableMovement();
			_camera.RevertToPreviousPosition();
		}

		protected override void OnClickOnGrid(ClickOnGridEvent e)
		{
			Debug.Log($"Clicked on {e.position}");
			_roomImprovementsMenu.ClickOnRoom(e.position);
		}
	}
}
