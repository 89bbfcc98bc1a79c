using TMPro;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.PvE;
using Zaltanix.Zombies.Utils.Localization;

namespace Zaltanix.Zombies.Views.PvE
{
    /// <summary>
    /// A chapter's card: its localized name (key = chapter id) and how many levels it holds.
    /// </summary>
    public class ChapterView : View<Chapter>
    {
        public LocalizedLabel nameLabel;
        public TextMeshProUGUI levelsLabel;

        protected override void Show(Chapter model)
        {
            nameLabel.key = model.Id;
            nameLabel.Localize();
            levelsLabel.text = model.Levels.Count.ToString();
        }
    }
}
