/*
 * PlayMaker tutorial action that, on entering its state, fetches the main menu through the owner's
 * TutorialController and enables its arena button.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Zaltanix.Zombies.Controllers.Tutorial;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Squads;
using Zaltanix.Zombies.UI.Menus;

namespace Zaltanix.Zombies.Actions
{
	/// <summary>
	/// Enables the button to enter arena.
	/// </summary>
	[ActionCategory("CustomTutorial")]
	public class EnableArenaButton : FsmStateAction
	{

		public override void OnEnter()
		{
			var controller = Owner.GetComponent<TutorialController> ();
			controller.menuProvider.GetMenu<MainMenu> ("UI_MainMenu", (menu) => {
				menu.EnableArenaButton();
			});
			// Finish is called outside the callback, so ending the action does not depend on when
			// the menu callback runs.
			Finish ();
		}

	}
}
