/*
 * PlayMaker action that completes the tutorial on entering its state and finishes at once.
 */
using Zaltanix.Zombies.Systems.Tutorial;
using HutongGames.PlayMaker;
using UnityEngine;
using Zenject;
using Zaltanix.Zombies.Utils.Injection;

namespace Zaltanix.Zombies.Systems.Tutorial.Actions
{
	[ActionCategory("Tutorial")]
	public class CompleteTutorialAction : FsmStateAction
	{
		[Inject] TutorialSystem _tutorialSystem;

		public CompleteTutorialAction ()
		{
		}

		public override void OnEnter ()
		{
			// Fills the injected field, which must happen before _tutorialSystem is used.
			InjectionSystem.Zenject.Inject (this);
			_tutorialSystem.CompleteTutorial ();
			Finish ();
		}
	}
}
