using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Utils.Localization;
using TMPro;

namespace Zaltanix.Zombies.Views.Rooms.Improvements
{
    /// <summary>
    /// A row of a menu that lists a room's improvements: the improvement's name and level.
    /// </summary>
    public class RoomImprovementWidgetView : View<RoomImprovement>
    {
        public TextMeshProUGUI NameLabel;
        public TextMeshProUGUI LevelLabel;

        protected override void Show(RoomImprovement model)
        {
            if (NameLabel != null)
            {
                NameLabel.text = LocalizationSystem.Localize(model.Template.id.ToUpper(), LocalizationSystem.ECategory.Rooms);
            }
            if (LevelLabel != null)
            {
                LevelLabel.text = (model.Level + 1).ToString();
            }
        }
    }
}
