/*
 * Task that decides whether the battle controller treats the arena as a tutorial one: only the
 * first arena marked as tutorial is checked, and only level 0 sets the flag.
 */
using zaltanix.taskmanager;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.Model.Arena;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Tasks
{
	public class TaskCheckTutorialProgress : Task
	{
		[Inject] IWarehouse<Arena> _arenasWarehouse;
		[Inject] BattleController _battleController;

		protected override void DoStart ()
		{
			// Cleared first so an earlier value doesn't persist when no tutorial arena exists.
			_battleController.IsTutorialArena = false;

			foreach (var arena in _arenasWarehouse) {
				if (arena.IsTutorial) {
					if (arena.Progress.Level == 0) {
						_battleController.IsTutorialArena = true;
					}

					Debug.Log ("Arena Tutorial progress: " + arena.Progress.Level + ", IsTutorialArena " + _battleController.IsTutorialArena);
					break;
				}
			}

			Complete ();
		}
	}
}
