/*
 * Task that hides every visible DoozyUI element except the configured loading screen and the
 * element named SplashScreen, then clears navigation history and completes synchronously.
 */
using System.Collections.Generic;
using zaltanix.kernel;
using zaltanix.taskmanager;
using DoozyUI;
using Zenject;

namespace zaltanix.ui
{
	public class TaskHideAllUIElements : Task
	{
		[Inject] private KernelSettings _settings;

		protected override void DoStart()
		{
			List<string> visibleElements = UIManager.GetVisibleUIElementElementNames();
			for (int i = 0; i < visibleElements.Count; i++)
			{
				var elementName = visibleElements[i];
				if (elementName != _settings.defaultLoadingScreenName && elementName != "SplashScreen")
				{
					UIManager.HideUiElement(elementName, true, true);
				}
			}
			UIManager.ClearNavigationHistory();

			Complete();
		}
	}
}
