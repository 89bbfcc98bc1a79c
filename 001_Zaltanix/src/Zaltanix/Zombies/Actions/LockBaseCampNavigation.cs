/*
 * PlayMaker tutorial action that locks navigation of the base camp view through the owner's
 * TutorialController and finishes on entry; UnlockBaseCampNavigation performs the reverse step.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Zaltanix.Zombies.Controllers.Tutorial;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Squads;

namespace Zaltanix.Zombies.Actions
{
	/// <summary>
	/// Locks the navigation of the base camp view.
	/// </summary>
	[ActionCategory("CustomTutorial")]
	public class LockBaseCampNavigation : FsmStateAction
	{

		public override void OnEnter()
		{
			var controller = Owner.GetComponent<TutorialController> ();
			controller.baseCampController.View.LockNavigation ();
			Finish ();
		}

	}
}
