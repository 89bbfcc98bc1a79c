using TMPro;

namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// Popup shown while the game waits for the server, with a description of what it waits for.
    /// </summary>
    public class LoadingPopup : Menu
    {
        public TextMeshProUGUI descriptionLabel;

        public void SetDescription(string text)
        {
            descriptionLabel.text = text;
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
