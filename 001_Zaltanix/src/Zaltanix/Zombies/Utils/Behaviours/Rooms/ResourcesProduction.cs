using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours.Rooms
{
    /// <summary>
    /// The visuals of a room that produces resources (smoke, workers...), shown while the camp is
    /// on show and hidden otherwise.
    /// </summary>
    public class ResourcesProduction : MonoBehaviour
    {
        public List<GameObject> visuals = new List<GameObject>();

        public void ShowVisuals()
        {
            Toggle(true);
        }

        public void HideVisuals()
        {
            Toggle(false);
        }

        private void Toggle(bool toggle)
        {
            for (int i = 0; i < visuals.Count; i++)
            {
                visuals[i].SetActive(toggle);
            }
        }
    }
}
