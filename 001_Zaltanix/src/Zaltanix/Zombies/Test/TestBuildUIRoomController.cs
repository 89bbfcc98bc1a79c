/*
 * Inventory entry for a room that can be dragged onto the camp grid. When a drag ends it asks
 * TestBuildUIController for the sector under the pointer, requests a build there by index and
 * redraws. It then moves the dragged object back and validates the camp again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Views.Rooms.Sectors;

namespace Zaltanix.Zombies.Test
{
	public class TestBuildUIRoomController : MonoBehaviour
	{
		public TextMeshProUGUI RoomNameText;
		public RectTransform DraggedObject;
		int _roomIndex;

		Vector3 _draggedObjectStartPosition;
		TestBuildUIController TestBuildUIController;

		public void Initialize(RoomModel room, int index, TestBuildUIController testBuildUIController)
		{
			_roomIndex = index;
			// The label joins the room Id and the index, so index 2 gives Id followed by "_2".
			RoomNameText.SetText(room.Id + "_" + _roomIndex);
			TestBuildUIController = testBuildUIController; 
		}

		public void OnDrag(BaseEventData eventData)
		{
			PointerEventData pointerData = eventData as PointerEventData;
			// Adds the pointer's movement delta to the local position, and the cast yields null
			// for event data that is not pointer data.
			DraggedObject.localPosition += new Vector3(pointerData.delta.x, pointerData.delta.y);
		}

		public void OnEndDrag()
		{
			SectorView lastSectorView = TestBuildUIController.GetLastSectorViewFromInputPlane();
			
			if (lastSectorView != null)
			{
				TestBuildUIController.BuildRoom(_roomIndex, lastSectorView.GlobalGridX, lastSectorView.GlobalGridY);
				TestBuildUIController.Show();
			}

			DraggedObject.localPosition = _draggedObjectStartPosition;
			// Runs whether or not a sector was hit, so the builder button state is always
			// refreshed after a drop.
			TestBuildUIController.CheckBaseCamp();
		}
	}
}
