using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Arena;
using Zaltanix.Zombies.Utils.Data;

using UnityEngine.UI;

using Zenject;

namespace Zaltanix.Zombies.Views.Arenas {

    /// <summary>
    /// One prize of an arena card: the icon of the character it gives.
    /// </summary>
    public class ArenaRewardView : View<ArenaReward> {

        public Image rewardIcon;

        [Inject]
        private IconManager _iconManager;

        protected override void Show(ArenaReward model) {
            rewardIcon.sprite = _iconManager.Get(model.RewardId);
        }
    }
}
