/*
 * Material crate that is plundered when it is destroyed during a running battle. Whether or not
 * the battle is running, its death replaces the crate with rubbish, disables the collider and
 * clears health and status effects. Plundering marks the room, deselects it, plays two effects,
 * tells the gameplay menu, updates the battle result and logs the material amount.
 */
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Controllers.Battle;
using Zaltanix.Zombies.UI.Menus;

using UnityEngine;

using zaltanix.ui;

using Zenject;

namespace Zaltanix.Zombies.Views.Rooms.Improvements {
    public class MaterialCrateImprovementView : RoomImprovementView {

		[Inject]
		protected MenuProvider _menuProvider;

		[Inject]
		private BattleController _battleController;

		public GameObject CrateObj;
		public GameObject CrateRubbishObj;

		protected override void Show(RoomImprovement model) {
			base.Show(model);

			CrateObj.SetActive(true);
			CrateRubbishObj.SetActive(false);
		}

		public override void OnReceiveDamage(Transform source) {
			Model.HealthPoints = Health.CurrentLife;
		}

		public override void OnDeath() {
			// While the battle is paused, the visuals still switch to rubbish, but the room is not
			// marked as plundered and no result update is made.
			if (!_battleController.IsBattlePaused()) {
				DoPlunder();
			}
			CrateObj.SetActive(false);
			CrateRubbishObj.SetActive(true);
			coreCollider.enabled = false;

			Health.Clean();
			StatusEffect.CancelAllStatus();
		}

		private void DoPlunder() {
			// The room is marked and deselected before the menu and the battle result are
			// notified.
			_roomView.Model.hasBeenPlundered = true;
			_roomView.Deselect();

			_fxSystem.Play("FX_DestroyWarehouseMaterials", transform.position);
			_fxSystem.Play("FX_SurpriseBox", transform.position);
			_menuProvider.GetMenuNow<GameplayMenu>("UI_GameplayMenu").OnWarehousePlundered(_roomView);
			_battleController.UpdateBattleResult();

			// The amount is only read back from BattleController for the log. This view changes no
			// resources itself.
			int plunderedMaterial = _battleController.GetWarehouseMaterialAmount(_roomView.Model.Id);
			Debug.Log("Plunder amount: " + plunderedMaterial);
		}

    }
}
