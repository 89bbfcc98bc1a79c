using UnityEngine.UI;

namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// The base camp's main menu ("UI_MainMenu"); the tutorial enables its arena button.
    /// </summary>
    public class MainMenu : Menu
    {
        public Button arenaButton;

        public void EnableArenaButton()
        {
            arenaButton.interactable = true;
        }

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
