using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Systems;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.Quests;

using UnityEngine.UI;

using Zenject;

namespace Zaltanix.Zombies.Views.Quests {

    /// <summary>
    /// One quest of a group: its description, the progress of its first goal against the target,
    /// and a claim button that is active once the quest is completed.
    /// </summary>
    public class QuestView : View<Quest> {

        private const string PROGRESS_FORMAT = "{0}/{1}";

        public TMPro.TextMeshProUGUI descriptionLabel;
        public TMPro.TextMeshProUGUI progressLabel;
        public Button claimButton;

        [Inject]
        private QuestsSystem _questsSystem;

        [Inject]
        private QuestController _questController;

        /// <summary>
        /// The group the quest is claimed in; set by the group view that shows it.
        /// </summary>
        public QuestGroup Group { get; set; }

        protected override void Show(Quest model) {
            descriptionLabel.text = model.Template.description;
            int current = _questsSystem.GetCurrentProgress(model.GetCheckType(0), model.GetContext(0), model.GetParameter(0), model.GetInitialValue(0));
            progressLabel.text = string.Format(PROGRESS_FORMAT, current, model.GetTargetValue(0));
            claimButton.interactable = !model.IsClaimed && _questsSystem.CheckQuestCompletion(model);
        }

        /// <summary>
        /// Wired to the claim button: the rewards are given and the quest leaves its group.
        /// </summary>
        public void OnClaimButtonClicked() {
            if (!claimButton.interactable) {
                return;
            }
            _questsSystem.Claim(Group, Model, null, null);
            _questController.FreeView(this);
        }
    }
}
