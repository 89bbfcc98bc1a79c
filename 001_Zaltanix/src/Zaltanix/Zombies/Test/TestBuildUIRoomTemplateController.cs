/*
 * Draggable template button that passes its RoomType string to TestBuildUIController.CreateRoom,
 * at the grid coordinates of the sector under the pointer, when a drag ends. The camp is shown
 * again only when a sector was found, and the dragged object always moves back.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Views.Rooms.Sectors;

namespace Zaltanix.Zombies.Test
{
	public class TestBuildUIRoomTemplateController : MonoBehaviour
	{
		public string RoomType;
		public TestBuildUIController TestBuildUIController;
		public RectTransform DraggedObject;
		
		Vector3 _draggedObjectStartPosition;

		public void OnDrag(BaseEventData eventData)
		{
			PointerEventData pointerData = eventData as PointerEventData;
			DraggedObject.localPosition += new Vector3(pointerData.delta.x, pointerData.delta.y);
		}

		public void OnEndDrag()
		{
			SectorView lastSectorView = TestBuildUIController.GetLastSectorViewFromInputPlane();
			
			if (lastSectorView != null)
			{
				// RoomType must equal one of the strings that TestBuild.BuildRoomFromUI switches
				// on, such as "junkyard" or "stairs", or nothing is built.
				TestBuildUIController.CreateRoom(RoomType, lastSectorView.GlobalGridX, lastSectorView.GlobalGridY);
				TestBuildUIController.Show();
			}

			DraggedObject.localPosition = _draggedObjectStartPosition;
		}
	}
}
