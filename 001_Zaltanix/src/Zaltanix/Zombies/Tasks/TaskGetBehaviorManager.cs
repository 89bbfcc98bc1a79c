/*
 * Task that keeps the named scene object alive across scene loads if it exists; a missing object
 * is skipped and the task still completes.
 */
using zaltanix.taskmanager;
using Zaltanix.Core.Game.Base.Warehouses;
using UnityEngine;
using Zenject;

using BehaviorDesigner.Runtime;

namespace Zaltanix.Zombies.Tasks
{
	public class TaskGetBehaviorManager : Task
	{
		public string BehaviorManagerName;

		protected override void DoStart ()
		{
			var go = GameObject.Find (BehaviorManagerName);

			if (go != null) {
				GameObject.DontDestroyOnLoad(go);
				Debug.Log ("Setting " + BehaviorManagerName + " object as don't destroy on load.");
			}

			Complete ();
		}
	}
}
