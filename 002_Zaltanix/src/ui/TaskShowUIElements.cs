/*
 * Task that asks UIManager to show each named element, instantly if isInstantAction is set, and
 * then completes at once.
 */
using zaltanix.taskmanager;
using DoozyUI;

namespace zaltanix.ui
{
	public class TaskShowUIElements : Task
	{
		public string[] elementNames;
        public bool isInstantAction;

		protected override void DoStart()
		{
			for (int i = 0; i < elementNames.Length; i++)
			{
				string elementName = elementNames[i];
                UIManager.ShowUiElement(elementName, isInstantAction);
			}

			Complete();
		}
	}
}
