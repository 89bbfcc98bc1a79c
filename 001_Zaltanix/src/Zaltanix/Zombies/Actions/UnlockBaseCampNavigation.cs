/*
 * PlayMaker tutorial action that unlocks navigation of the base camp view, undoing
 * LockBaseCampNavigation. The owner must carry a TutorialController, and the action finishes on
 * entry.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Zaltanix.Zombies.Controllers.Tutorial;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Squads;

namespace Zaltanix.Zombies.Actions
{
	/// <summary>
	/// Unlocks the navigation of the base camp view.
	/// </summary>
	[ActionCategory("CustomTutorial")]
	public class UnlockBaseCampNavigation : FsmStateAction
	{

		public override void OnEnter()
		{
			var controller = Owner.GetComponent<TutorialController> ();
			controller.baseCampController.View.UnlockNavigation ();
			Finish ();
		}

	}
}
