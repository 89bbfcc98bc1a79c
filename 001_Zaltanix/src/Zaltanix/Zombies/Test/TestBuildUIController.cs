/*
 * UI controller for the build test that forwards room creation to TestBuild and grid queries to
 * BaseCampController, and switches between the editor and builder layouts. CheckBaseCamp validates
 * the model held by BaseCampController's view, enables the builder button only for a valid layout
 * and stores the result. OnBuilderButtonClicked switches to builder mode only when that stored
 * result is true.
 */
using UnityEngine;
using DoozyUI;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Views.Rooms.Sectors;

namespace Zaltanix.Zombies.Test
{
	public class TestBuildUIController : MonoBehaviour
	{
		public enum ETestBuildMode
		{
			Builder,
			Editor
		}

		ETestBuildMode _mode;

		public TestBuild TestBuild;
		public UIButton BuilderButton;
		public Transform RoomsInventory;
		public GameObject RoomPrefab;
		bool _pressed = false;
		
		[Zenject.Inject]
		public BaseCampController BaseCampController;
		/// <summary>
		/// Starts true, so builder mode can be entered before any CheckBaseCamp call.
		/// </summary>
		bool _isValidBaseCamp = true;

		void Update ()
		{
		}

		void OnEditorButtonClicked()
		{
			_mode = ETestBuildMode.Editor;
			RefreshInventory();
		}

		void OnBuilderButtonClicked()
		{
			if (_isValidBaseCamp)
			{
				_mode = ETestBuildMode.Builder;
				UIManager.HideUiElement("TestBuild_EditorLayout");
				UIManager.ShowUiElement("TestBuild_BuilderLayout");
			}
		}

		public void RefreshInventory()
		{
		}

		public void BuildRoom(int roomIndex, int x, int y)
		{
		}

		public void Show()
		{
			// Redraws the model held by the controller's view rather than TestBuild's BaseCamp
			// field.
			BaseCampController.Show(BaseCampController.View.Model);
		}

		public void ToggleMouseToGridLogic(bool toogle)
		{
			BaseCampController.ToggleMouseToGridLogic(toogle);
		}

		public SectorView GetLastSectorViewFromInputPlane()
        {
            return BaseCampController.GetLastSectorViewFromInputPlane();
        }

		public void CreateRoom(string type, int x, int y)
		{
			TestBuild.BuildRoomFromUI(type, x, y);
		}

		public void CheckBaseCamp()
		{
			// The stored result also gates OnBuilderButtonClicked, not only the button's click
			// state.
			_isValidBaseCamp = IsValidBaseCamp();

			if (_isValidBaseCamp)
			{
				BuilderButton.EnableButtonClicks();
			}
			else
			{
				BuilderButton.DisableButtonClicks();
			}

			RefreshInventory();
		}

		public bool IsValidBaseCamp()
		{
			return BaseCampController.IsValidLayout(BaseCampController.View.Model);
		}
	}
}
