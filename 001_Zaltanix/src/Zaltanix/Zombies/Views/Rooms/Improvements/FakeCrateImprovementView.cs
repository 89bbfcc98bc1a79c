/*
 * Crate that stands in for a warehouse. Show displays the fake crate, and SetAsDecoy swaps in the
 * decoy model. On death, both models are hidden, the rubbish and the clown appear, the collider is
 * disabled, and health and status effects are cleared.
 */
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.UI.Menus;

using UnityEngine;

using zaltanix.ui;

namespace Zaltanix.Zombies.Views.Rooms.Improvements {
    public class FakeCrateImprovementView : RoomImprovementView {

		public GameObject DecoyCrateObj;
		public GameObject FakeCrateObj;
		public GameObject FakeCrateRubbishObj;
		public GameObject CrazyClownObj;

		protected override void Show(RoomImprovement model) {
			base.Show(model);

			DecoyCrateObj.SetActive(false);
			FakeCrateObj.SetActive(true);
			CrazyClownObj.SetActive(false);
			FakeCrateRubbishObj.SetActive(false);
		}

		public void SetAsDecoy() {
			Debug.Log("Setting fake warehouse " + _roomView.Model.Id + " as decoy!");
			DecoyCrateObj.SetActive(true);
			FakeCrateObj.SetActive(false);
		}

		public override void OnReceiveDamage(Transform source) {
			// Copies the health component's remaining life into the model's HealthPoints on every
			// hit.
			Model.HealthPoints = Health.CurrentLife;
		}

		public override void OnDeath() {
			DecoyCrateObj.SetActive(false);
			FakeCrateObj.SetActive(false);
			FakeCrateRubbishObj.SetActive(true);
			CrazyClownObj.SetActive(true);
			// Disabling the core collider makes the destroyed crate stop taking collisions.
			coreCollider.enabled = false;

			Health.Clean();
			StatusEffect.CancelAllStatus();
		}

    }
}
