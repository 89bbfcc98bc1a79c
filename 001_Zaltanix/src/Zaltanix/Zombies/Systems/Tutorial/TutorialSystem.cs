/*
 * Answers tutorial-state queries from the local player's model and the progress and arena
 * warehouses, and runs the complete-tutorial call, publishing a sync error event on the message
 * bus if that call fails.
 */
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Calls.Tutorial;
using Zaltanix.Zombies.Model.Arena;
using Zaltanix.Zombies.Model.User;
using UnityEngine;
using Zenject;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Kernel;

namespace Zaltanix.Zombies.Systems.Tutorial
{
	public class TutorialSystem : IInitializable
	{
		[Inject(Id = "localplayer")]
		UserModel _userModel;
		[Inject] CallCompleteTutorial.Factory _callCompleteTutorialFactory;
		[Inject] IWarehouse<Progress> _progresses;
		[Inject] IWarehouse<Arena> _arenas;
		[Inject] IMessageBusGlobalSubscriber _messageBus;

		public int TutorialFinishedTime {
			get {
				return _userModel.tutorialFinishTime;
			}
		}

		public bool IsTutorialFinished {
			get {
				var tutorialProgress = _progresses.Find("TUTORIAL");
				var tutorialArena = _arenas.Find ("TUTORIAL");

				// A missing TUTORIAL progress or arena entry counts as finished.
				if (tutorialProgress == null)
					return true;

				if (tutorialArena == null)
					return true;

				// Example: progress level 3 with arena MaxProgress 3 counts as finished only if
				// the guided finish time is zero or more.
				return tutorialProgress.Level >= tutorialArena.MaxProgress && IsTutorialGuidedFinished;
			}
		}

		public bool IsTutorialGuidedFinished {
			get {
				// A negative finish time means the guided part is not finished.
				return _userModel.tutorialFinishTime >= 0;
			}
		}

		public void Initialize ()
		{
		}

		public void CompleteTutorial ()
		{
			var callCompleteTutorial = _callCompleteTutorialFactory.Create ();

			callCompleteTutorial.Call ((result) =>
			{
			},
				(error) =>
				{
					OnSyncError ();
				}
			);
		}

		public void CompleteTutorialStep (int step)
		{
		}

		void OnSyncError ()
		{
			_messageBus.Notify<SyncErrorEvent>(default(SyncErrorEvent));
		}
	}
}
