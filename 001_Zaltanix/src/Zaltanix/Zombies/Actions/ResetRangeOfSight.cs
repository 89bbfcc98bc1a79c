using HutongGames.PlayMaker;
using UnityEngine;
using Zaltanix.Zombies.Controllers.Tutorial;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Views.Characters;

namespace Zaltanix.Zombies.Actions
{
	/// <summary>
	/// Reset the range of sight for the heroes.
	/// </summary>
	[ActionCategory("CustomTutorial")]
	public class ResetRangeOfSight : FsmStateAction
	{

		public override void OnEnter()
		{
			var controller = Owner.GetComponent<TutorialController> ();
			var characters = controller.gameDynamicModel.Characters;
			// Ids with no character in the warehouse are skipped, as are non-hero roles.
			foreach (var id in characters) {
				Character character = controller.characterWarehouse.Find(id);
				if (character != null && character.Role == CharacterStaticModel.ERole.Fighter) {
					var charView = controller.charactersController.FindView(character);
					// Restores sight to the range stored on the view's model, undoing any tutorial
					// override.
					charView.SightLogic.SetRangeOfSight (charView.Model.RangeOfSight);
					// Targets are cleared after the range changes so none acquired under the old
					// range remain.
					charView.SightLogic.ResetTargets ();
				}

			}
			Finish ();
		}
        
	}
}
