namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// The base camp's side menu ("UI_BaseCampMenu"); hidden while a room is placed.
    /// </summary>
    public class BaseCampMenu : Menu
    {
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
