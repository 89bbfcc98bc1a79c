/*
 * Opens the edit-improvements menu for one room and gadget, passes grid clicks to it, and keeps
 * that room framed with the camera locked until exit. OnEnter hides the base camp's grid mouse
 * handler by unsubscribing and deactivating it, then focuses the camera on the room's centre.
 * OnExit restores the handler, hides the menu, re-enables camera movement and reverts the camera.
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
	/// <summary>
	/// Editing counterpart of the build improvements state; RoomToEdit and TargetGadget must be set
	/// before entering.
	/// </summary>
	public class EditImprovementsState : State
	{
		[Inject] private MenuProvider _menuProvider;
		[Inject] private BaseCampController _baseCampController;

		[Inject] private RoomController _roomsController;
		[Inject] private RoomImprovementsController _roomImprovementsController;
		[Inject] private RoomSystem _roomSystem;

		[Inject(Id = "mainCamera")] private CameraBoxedZoom _camera;

		public RoomModel RoomToEdit;
		public string TargetGadget;

		private EditImprovementsMenu _roomImprovementsMenu;
		
		protected override void OnEnter()
		{
			// The menu reference is stored only when this callback runs, and OnExit and
			// OnClickOnGrid both dereference it.
			_menuProvider.GetMenu<EditImprovementsMenu>("UI_EditImprovementsMenu", menu =>
			{
				_roomImprovementsMenu = menu;
				_roomImprovementsMenu.Initialize();
				_roomImprovementsMenu.SetTarget(RoomToEdit, TargetGadget);
				_roomImprovementsMenu.Show(false);
			});
			
			_baseCampController.View.mouseToGrid.UnsubscribeToEvents();
			_baseCampController.View.mouseToGrid.gameObject.SetActive(false);
			
			var worldPosition = _baseCampController.View.mouseToGrid.ConvertToWorldPosition(RoomToEdit.X, RoomToEdit.Y);
			// The room's centre in world units is its origin cell plus half its size times the
			// cell size; for example, height 4 on 1-unit cells adds 2 to y.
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
			// Movement is re-enabled before the revert, the reverse of OnEnter's
			// focus-then-disable order.
			_camera.RevertToPreviousPosition();
		}

		protected override void OnClickOnGrid(ClickOnGridEvent e)
		{
			Debug.Log($"Clicked on {e.position}");
			_roomImprovementsMenu.ClickOnRoom(e.position);
		}
	}
}
