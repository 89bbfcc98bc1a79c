/*
 * Begins placing a new room. OnEnter hides the main, build and base-camp menus and shows the
 * building menu. It then asks the base camp controller for a free grid position for RoomToBuild.
 * If one exists, it creates and places a placeholder room there, moves the camera to that cell and
 * opens the room builder on the placeholder with the building grid shown. If not, it logs a
 * warning and switches the view to management mode. OnExit hides the building menu, frees the
 * builder view, drops the placeholder in one case, and refreshes the base props. RoomToBuild must
 * be set before entering.
 */
using zaltanix.ui;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Model.Rooms;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Zaltanix.Zombies.UI;
using Zaltanix.Zombies.Utils.Behaviours.States;
using Zaltanix.Zombies.Utils.Input.Events;
using Zaltanix.Zombies.Views.Rooms;

namespace Zaltanix.Zombies.States.MainScene
{
	public class BuildingState : State
	{
		[Inject] protected UIController _ui;
		[Inject] private MenuProvider _menuProvider;

		[Inject] private BaseCampController _baseCampController;
		[Inject] private RoomController _roomsController;
		[Inject(Id = "mainCamera")] private CameraBoxedZoom _camera;
		[Inject] private RoomBuilderController _roomBuilder;
		
		public RoomStaticModel RoomToBuild { get; set; }

		protected override void OnEnter()
		{
			_menuProvider.GetMenu<BuildingMenu>("UI_BuildingMenu", menu =>
			{
				_buildingMenu = menu;
				_buildingMenu.Initialize();
				_buildingMenu.Show(false);
			});

			_menuProvider.GetMenu<MainMenu>("UI_MainMenu", menu =>
			{
				_mainMenu = menu;
				_mainMenu.Hide(false);
			});

			_menuProvider.GetMenu<BuildMenu>("UI_BuildMenu", menu =>
			{
				_buildMenu = menu;
				_buildMenu.Hide(false);
			});
			_menuProvider.GetMenu<BaseCampMenu>("UI_BaseCampMenu", menu =>
			{
				_baseCampMenu = menu;
				_baseCampMenu.Hide(false);
			});

			var position = _baseCampController.FindBestPositionForBuilding(_baseCampController.View.Model, RoomToBuild);
			// FindBestPositionForBuilding signals that no place was found with -1, and either
			// coordinate being -1 sends control to the else branch.
			if (position.x != -1 && position.y != -1)
			{
				_placeholderRoom = _baseCampController.CreateRoomPlaceholder(_baseCampController.View.Model, RoomToBuild, position);
				if (_placeholderRoom == null)
				{
					Debug.Log($"Failed to create placeholder room for {RoomToBuild} at {position}");
				}
				// A failed placement is only logged, so the camera move and the room builder below
				// still run.
				if (!_baseCampController.PlaceRoom(_baseCampController.View.Model, _placeholderRoom, position, true))
				{
					Debug.Log($"Failed to place new room {_placeholderRoom?.Id}");
				}

				var worldPosition = _baseCampController.View.mouseToGrid.ConvertToWorldPosition(position);
				// Half a cell is added so the camera aims at the cell's centre, and z is copied
				// from the camera so only x and y change; with cellWidth 2, x grows by 1.
				worldPosition.x += _baseCampController.View.mouseToGrid.cellWidth / 2;
				worldPosition.y += _baseCampController.View.mouseToGrid.cellHeight / 2;
				worldPosition.z = _camera.Camera.transform.position.z;
				_camera.MoveTo(worldPosition, 1f);

				_roomBuilder.Show(new RoomBuilder(_placeholderRoom));
				_ui.ShowBuildingGrid();
			}
			else
			{
				Debug.LogWarning("Base is not properly built to allow another room!!");
				_baseCampController.View.EnterManagementMode();
			}
			
			// Runs in both branches, after any placeholder has been placed.
			_baseCampController.BaseDoorsSystem.CleanDoors(_baseCampController.View.Model);
		}

		protected override void OnExit()
		{
			// Taken from the provider, as OnEnter shows it: it may still be loading when the state
			// ends at once (no place for the room).
			_menuProvider.GetMenu<BuildingMenu>("UI_BuildingMenu", menu => menu.Hide(false));
			_roomBuilder.FreeView();
			// The placeholder is removed only when the state controller reports "Management" as
			// its current state; otherwise it is left as placed.
			if (_baseCampController.View.statesController.CurrentStateId == "Management")
			{
				_baseCampController.RemoveRoomPlaceholder(_baseCampController.View.Model, _placeholderRoom);
			}
			
			_baseCampController.RefreshBaseProps(_baseCampController.View.Model);
			_ui.HideBuildingGrid();
		}

		protected override void OnClickOnGrid(ClickOnGridEvent e)
		{
			Debug.Log("<Building> == Click");
		}
		
		protected override void OnLongClickOnGrid(LongClickOnGridEvent e)
		{
			Debug.Log("<Building> == Long click");
		}

		private BuildingMenu _buildingMenu;
		private BuildMenu _buildMenu;
		private MainMenu _mainMenu;
		private BaseCampMenu _baseCampMenu;
		
		private RoomModel _placeholderRoom;
		private RoomDynamicModel _placeholderRoomData;
		private RoomView _placeholderRoomView;

		/// <summary>
		/// Does nothing until the BuildingMenu callback in OnEnter has stored the menu.
		/// </summary>
		public void ToggleSaveButton(bool toggle)
		{
			if (_buildingMenu != null)
			{
				_buildingMenu.SaveButton.interactable = toggle;
			}
		}
	}
}
