using HutongGames.PlayMaker;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Utils.Injection {
	/// Class that allow to inject playmaker actions dynamically
	[RequireComponent(typeof(PlayMakerFSM))]
	public class PlayMakerActionInjector : MonoBehaviour {
		/// <summary>
		/// Set by Zenject through Initialize; stays null if this object was never injected.
		/// </summary>
		private DiContainer _container;

		///<inheritdoc />
		[Inject]
		private void Initialize(DiContainer container) {
			this._container = container;
		}

		/// Injects the specified object.
		/// 
		/// <param name="action">The object that contains the dependency to be injected.</param>
		public void Inject(FsmStateAction action) {
			// Fills the action's dependencies while it runs; this throws if Initialize never ran.
			this._container.Inject(action);
		}
	}
}
