using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Utils.Localization;
using TMPro;

namespace Zaltanix.Zombies.Views.Rooms
{
    /// <summary>
    /// Overlay with a room's name and level, shown over the room while its info is open.
    /// </summary>
    public class RoomInfoOverlayView : View<RoomModel>
    {
        public TextMeshProUGUI RoomNameLabel;
        public TextMeshProUGUI RoomLevelLabel;

        protected override void Show(RoomModel model)
        {
            if (RoomNameLabel != null)
            {
                RoomNameLabel.text = LocalizationSystem.Localize(model.Template.id.ToUpper(), LocalizationSystem.ECategory.Rooms);
            }
            if (RoomLevelLabel != null)
            {
                // Levels are counted from 0 in the model and from 1 on screen.
                RoomLevelLabel.text = (model.Level + 1).ToString();
            }
        }
    }
}
