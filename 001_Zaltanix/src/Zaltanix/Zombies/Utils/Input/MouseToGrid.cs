using Zaltanix.Messaging;
using Zaltanix.Zombies.Utils.Input.Events;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Utils.Input
{
    /// <summary>
    /// A grid of width x height cells whose origin is this object's position (the base camp's grid,
    /// or a room's grid of improvement sectors). While subscribed it turns taps into grid events: a
    /// tap on a cell is a click (a long click when held longClickTime or more), a tap outside the
    /// grid is a click on the plane. A drag (the pointer moved more than dragThreshold pixels
    /// between press and release) is no tap.
    /// </summary>
    public class MouseToGrid : MonoBehaviour
    {
        public float cellWidth = 1;
        public float cellHeight = 1;
        public int width;
        public int height;
        public float longClickTime = 0.5f;
        public float dragThreshold = 10;

        [Inject] private IMessageBus _messageBus;

        private bool _subscribed;
        private bool _pressing;
        private float _pressTime;
        private Vector3 _pressPosition;

        public Vector3 ConvertToWorldPosition(int x, int y)
        {
            return transform.position + new Vector3(x * cellWidth, y * cellHeight, 0);
        }

        public Vector3 ConvertToWorldPosition(Vector2 gridPosition)
        {
            return ConvertToWorldPosition((int)gridPosition.x, (int)gridPosition.y);
        }

        /// <summary>
        /// The cell holding the point; points left of or below the origin give negative cells.
        /// </summary>
        public Vector2 ConvertToGridPosition(Vector3 worldPosition)
        {
            Vector3 local = worldPosition - transform.position;
            return new Vector2(Mathf.Floor(local.x / cellWidth), Mathf.Floor(local.y / cellHeight));
        }

        public void SubscribeToEvents()
        {
            _subscribed = true;
        }

        public void UnsubscribeToEvents()
        {
            _subscribed = false;
            _pressing = false;
        }

        private void Update()
        {
            if (!_subscribed)
            {
                return;
            }

            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                _pressing = true;
                _pressTime = Time.time;
                _pressPosition = UnityEngine.Input.mousePosition;
            }

            if (_pressing && UnityEngine.Input.GetMouseButtonUp(0))
            {
                _pressing = false;
                if (Vector3.Distance(UnityEngine.Input.mousePosition, _pressPosition) > dragThreshold)
                {
                    return;
                }
                Vector3 worldPosition = Camera.main.ScreenToWorldPoint(UnityEngine.Input.mousePosition);
                worldPosition.z = transform.position.z;
                Vector2 gridPosition = ConvertToGridPosition(worldPosition);

                if (gridPosition.x < 0 || gridPosition.y < 0 || gridPosition.x >= width || gridPosition.y >= height)
                {
                    _messageBus.Notify<ClickOnPlaneEvent>(new ClickOnPlaneEvent { position = worldPosition });
                }
                else if (Time.time - _pressTime >= longClickTime)
                {
                    _messageBus.Notify<LongClickOnGridEvent>(new LongClickOnGridEvent { position = gridPosition });
                }
                else
                {
                    _messageBus.Notify<ClickOnGridEvent>(new ClickOnGridEvent { position = gridPosition });
                }
            }
        }
    }
}
