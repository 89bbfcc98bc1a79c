/*
 * Moves a UI element with the pointer during a drag and reports each drag phase through optional
 * callbacks. It records world positions at the start and end of the drag.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class DraggableWidget : EventTrigger
    {
        public Action<PointerEventData> OnDragStart;
        public Action<PointerEventData> OnDragged;
        public Action<PointerEventData> OnDragEnd;

        public Vector3 OriginalPosition { get; private set; }
        public Vector3 FinalPosition { get; private set; }

        private RectTransform _rectTransform;
        private CanvasScaler _canvasScaler;

        private void Start()
        {
            _rectTransform = GetComponent<RectTransform>();
            // A CanvasScaler must exist on this object or a parent, because OnDrag scales by its
            // reference resolution.
            _canvasScaler = GetComponentInParent<CanvasScaler>();
        }

        public override void OnBeginDrag(PointerEventData data)
        {
            OriginalPosition = transform.position;
            OnDragStart?.Invoke(data);
        }

        public override void OnDrag(PointerEventData data)
        {
            // Converts the pixel delta to reference-resolution units. With a reference width of
            // 1080 on a 2160-pixel-wide screen, a 10-pixel move becomes 5.
            var delta = new Vector2
            {
                x = data.delta.x * _canvasScaler.referenceResolution.x / Screen.width,
                y = data.delta.y * _canvasScaler.referenceResolution.y / Screen.height
            };

            _rectTransform.anchoredPosition += delta;
            OnDragged?.Invoke(data);
        }

        public override void OnEndDrag(PointerEventData data)
        {
            FinalPosition = transform.position;
            OnDragEnd?.Invoke(data);
        }
    }
}
