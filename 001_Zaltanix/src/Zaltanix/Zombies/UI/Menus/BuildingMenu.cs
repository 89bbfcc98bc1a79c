using UnityEngine.UI;

namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// The menu shown while a new room is placed ("UI_BuildingMenu"). Its save button is on only where the room can be built.
    /// </summary>
    public class BuildingMenu : Menu
    {
        public Button SaveButton;

        protected override void InitializeMenu()
        {
        }

        protected override void ShowMenu()
        {
        }

        protected override void HideMenu()
        {
        }

        protected override void CleanMenu()
        {
        }
    }
}
