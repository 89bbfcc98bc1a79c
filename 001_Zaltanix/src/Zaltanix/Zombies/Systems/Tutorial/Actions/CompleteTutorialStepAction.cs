/*
 * PlayMaker action that, on entering its state, passes a step number to the tutorial system and
 * finishes at once.
 */
using Zaltanix.Zombies.Systems.Tutorial;
using HutongGames.PlayMaker;
using UnityEngine;
using Zenject;
using Zaltanix.Zombies.Utils.Injection;

namespace Zaltanix.Zombies.Systems.Tutorial.Actions
{
	[ActionCategory("Tutorial")]
	public class CompleteTutorialStepAction : FsmStateAction
	{
		[Inject] TutorialSystem _tutorialSystem;

		/// <summary>
		/// Set in the FSM and read once on each entry.
		/// </summary>
		public FsmInt step;

		public CompleteTutorialStepAction ()
		{
		}

		public override void OnEnter ()
		{
			InjectionSystem.Zenject.Inject (this);
			_tutorialSystem.CompleteTutorialStep (step.Value);
			Finish ();
		}
	}
}
