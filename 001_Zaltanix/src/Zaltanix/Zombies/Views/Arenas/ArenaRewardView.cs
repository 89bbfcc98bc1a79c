using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Arena;
using Zaltanix.Zombies.Utils.Data;

using UnityEngine;
using UnityEngine.UI;

using Zenject;

namespace Zaltanix.Zombies.Views.Arenas {

    /// <summary>
    /// One prize of an arena card: the icon of the character it gives, in colour while the arena
    /// is open and in grey while it is locked.
    /// </summary>
    public class ArenaRewardView : View<ArenaReward> {

        public Image rewardIcon;
        public Material normalMaterial;
        public Material greyscaleMaterial;

        [Inject]
        private IconManager _iconManager;

        protected override void Show(ArenaReward model) {
            rewardIcon.sprite = _iconManager.Get(model.RewardId);
        }

        public void AsUnlocked() {
            rewardIcon.material = normalMaterial;
        }

        public void AsLocked() {
            rewardIcon.material = greyscaleMaterial;
        }
    }
}
