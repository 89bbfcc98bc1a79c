/*
 * Task that requests each named menu, loading its scene if needed, and hides it instantly or with
 * animation. Complete runs right after the requests, so menus still loading are hidden after the
 * task has finished.
 */
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.ui
{
	public class TaskHideMenus : Task
	{
		public string[] menuNames;
		public bool isInstantAction;

		[Inject] private MenuProvider _menuProvider;

		protected override void DoStart()
		{
			for (int i = 0; i < menuNames.Length; i++)
			{
				string menuName = menuNames[i];
				_menuProvider.GetMenu<BasicMenu>(menuName, OnMenuLoaded);
			}
			Complete();
		}

		private void OnMenuLoaded(BasicMenu menu)
		{
            if (isInstantAction)
            {
			    menu.HideNow();
            }
            else
            {
			    menu.Hide();
            }
		}
	}
}
