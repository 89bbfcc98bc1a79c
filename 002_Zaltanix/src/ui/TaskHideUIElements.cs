/*
 * Task that asks UIManager to hide each named element, instantly when isInstantAction is set, then
 * completes.
 */
using zaltanix.taskmanager;
using DoozyUI;

namespace zaltanix.ui
{
	public class TaskHideUIElements : Task
	{
		public string[] elementNames;
		public bool isInstantAction;

		protected override void DoStart()
		{
			for (int i = 0; i < elementNames.Length; i++)
			{
				string elementName = elementNames[i];
				UIManager.HideUiElement(elementName, isInstantAction, true);
			}

			Complete();
		}
	}
}
