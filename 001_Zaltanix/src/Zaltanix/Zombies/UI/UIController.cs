using UnityEngine;

namespace Zaltanix.Zombies.UI
{
    /// <summary>
    /// The scene's own UI that is not a menu: the grid drawn over the base camp while a room is
    /// placed.
    /// </summary>
    public class UIController : MonoBehaviour
    {
        public GameObject buildingGrid;

        public void ShowBuildingGrid()
        {
            buildingGrid.SetActive(true);
        }

        public void HideBuildingGrid()
        {
            buildingGrid.SetActive(false);
        }
    }
}
