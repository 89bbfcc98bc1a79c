using DG.Tweening;
using UnityEngine;

namespace Zaltanix.Zombies.Utils
{
    /// <summary>
    /// The scene's main camera, kept inside a box over the base camp and zoomed by its
    /// orthographic size between a minimum and a maximum. Focusing remembers where the camera was,
    /// so it can go back there.
    /// </summary>
    public class CameraBoxedZoom : MonoBehaviour
    {
        public Camera Camera;
        public Vector2 boxMin = new Vector2(-50, -50);
        public Vector2 boxMax = new Vector2(50, 50);
        public float minZoom = 3;
        public float maxZoom = 30;
        public float revertDuration = 0.5f;

        private Vector3 _previousPosition;
        private float _previousZoom;
        private Tween _tween;

        /// <summary>
        /// Whether the player may pan and zoom the camera; focusing and moving still work while it
        /// is off.
        /// </summary>
        public bool IsMovementEnabled { get; private set; } = true;

        /// <summary>
        /// Centres the camera on the point at the zoom, over the duration (0 is at once). Unless
        /// unboxed, the point and zoom are kept within the box and zoom limits.
        /// </summary>
        public Tween FocusOnPoint(Vector3 point, float zoom, float duration, bool unboxed = false)
        {
            _previousPosition = Camera.transform.position;
            _previousZoom = Camera.orthographicSize;
            point.z = _previousPosition.z;
            if (!unboxed)
            {
                point = Box(point);
                zoom = Mathf.Clamp(zoom, minZoom, maxZoom);
            }
            return TweenTo(point, zoom, duration);
        }

        public Tween RevertToPreviousPosition()
        {
            return TweenTo(_previousPosition, _previousZoom, revertDuration);
        }

        /// <summary>
        /// Moves within the box keeping the zoom.
        /// </summary>
        public void MoveTo(Vector3 position, float duration)
        {
            TweenTo(Box(position), Camera.orthographicSize, duration);
        }

        public void DisableMovement()
        {
            IsMovementEnabled = false;
        }

        public void EnableMovement()
        {
            IsMovementEnabled = true;
        }

        private Vector3 Box(Vector3 point)
        {
            point.x = Mathf.Clamp(point.x, boxMin.x, boxMax.x);
            point.y = Mathf.Clamp(point.y, boxMin.y, boxMax.y);
            return point;
        }

        /// <summary>
        /// A new move replaces the running one; a move of no duration is made at once.
        /// </summary>
        private Tween TweenTo(Vector3 position, float zoom, float duration)
        {
            if (_tween != null)
            {
                _tween.Kill();
            }

            if (duration <= 0)
            {
                Camera.transform.position = position;
                Camera.orthographicSize = zoom;
            }

            Vector3 fromPosition = Camera.transform.position;
            float fromZoom = Camera.orthographicSize;
            float progress = 0;
            _tween = DOTween.To(() => progress, value =>
            {
                progress = value;
                Camera.transform.position = Vector3.Lerp(fromPosition, position, progress);
                Camera.orthographicSize = Mathf.Lerp(fromZoom, zoom, progress);
            }, 1f, duration);
            return _tween;
        }
    }
}
