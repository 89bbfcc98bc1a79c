/*
 * Turns the target about its own up axis while the pointer drags over this object; a 10-pixel drag
 * to the right rotates it by -10 degrees.
 */
using UnityEngine;
using UnityEngine.EventSystems;


namespace Zaltanix.Core.Game.Utils
{
    public class RotateTargetByTouch : MonoBehaviour, IDragHandler
    {
        public GameObject target;

        public void OnDrag(PointerEventData eventData)
        {
            target.transform.Rotate(Vector3.up * -eventData.delta.x, Space.Self);
        }
    }
}
