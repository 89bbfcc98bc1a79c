
/*
 * Reacts to the game event string "Notification" by showing a DoozyUI notification of that name
 * with a short message and five-second lifetime; other events are ignored.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;


using DoozyUI;

namespace zaltanix.game.ui
{
    public class UINotificationController : MonoBehaviour
    {
        public void OnGameEvent(string gameEvent)
        {
            switch (gameEvent)
            {
                case "Notification":
                    
                    UIManager.ShowNotification("Notification", 5f, true, string.Empty, "Quick notification \n 5 seconds lifetime");
                    break;
            }
        }
    }
}
