using System.Collections.Generic;

using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Systems;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.Quests;

using UnityEngine;

using Zenject;

namespace Zaltanix.Zombies.Views.Quests {

    /// <summary>
    /// A quest group: one quest view, under questsContainer, for each of its quests that is
    /// available now.
    /// </summary>
    public class QuestGroupView : View<QuestGroup> {

        public Transform questsContainer;

        [Inject]
        private QuestsSystem _questsSystem;

        [Inject]
        private QuestController _questController;

        private List<QuestView> _questViews = new List<QuestView>();

        /// <summary>
        /// The quest views' pool is made ready once, when this view joins its scene.
        /// </summary>
        [Inject]
        private void OnInject() {
            _questController.Initialize();
        }

        protected override void Show(QuestGroup model) {
            FreeQuestViews();
            foreach (KeyValuePair<string, Quest> pair in model.Quests) {
                if (!_questsSystem.IsQuestAvailable(model, pair.Value)) {
                    continue;
                }
                QuestView view = _questController.Show(pair.Value, questsContainer);
                view.Group = model;
                _questViews.Add(view);
            }
        }

        public override void Clean() {
            base.Clean();
            FreeQuestViews();
        }

        private void FreeQuestViews() {
            for (int i = 0; i < _questViews.Count; i++) {
                _questController.FreeView(_questViews[i]);
            }
            _questViews.Clear();
        }
    }
}
