/*
 * Task that requests each named menu and shows it when available. The first non-popup to arrive
 * becomes the main menu through MenuController, and later ones are shown normally. The task
 * completes before any loads finish.
 */
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.ui
{
	public class TaskShowMenus : Task
	{
		public string[] menuNames;
        public bool isInstantAction;

		[Inject] private MenuProvider _menuProvider;
		[Inject] private MenuController _menuController;

		private bool _isMainMenuSet;
		
		protected override void DoStart()
		{
			// Reset so each run picks its own main menu.
			_isMainMenuSet = false;
			for (int i = 0; i < menuNames.Length; i++)
			{
				string menuName = menuNames[i];
				_menuProvider.GetMenu<BasicMenu>(menuName, OnMenuLoaded);
			}
			Complete();
		}

		private void OnMenuLoaded(BasicMenu menu)
		{
			// Arrival order decides the main menu. Menus already present call back synchronously
			// inside DoStart, before any loaded from a scene, so for names A (loading) and B
			// (present), B becomes the main menu.
			bool isPopup = menu as PopupMenu != null;
			if (isPopup || _isMainMenuSet)
			{
				ShowMenu(menu);
			}
			else
			{
				_isMainMenuSet = true;
				ShowMainMenu(menu);
			}
		}

		private void ShowMenu(BasicMenu menu)
		{
            if (isInstantAction)
            {
                menu.ShowNow();
            }
            else
            {
			    menu.Show();
            }
		}

		private void ShowMainMenu(BasicMenu menu)
		{
            if (isInstantAction)
            {
                _menuController.ShowMainMenuNow(menu, true);
            }
            else
            {
			    _menuController.ShowMainMenu(menu, true);
            }
		}
	}
}
