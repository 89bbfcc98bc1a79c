namespace Zaltanix.Zombies.UI.Menus
{
    /// <summary>
    /// The base camp's build menu ("UI_BuildMenu"), the catalog of rooms to build; hidden while a room is placed.
    /// </summary>
    public class BuildMenu : Menu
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
