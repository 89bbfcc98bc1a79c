using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Views.Rooms.Improvements;
using UnityEngine;

namespace Zaltanix.Zombies.Controllers.Rooms.Improvements
{
    /// <summary>
    /// Class made to encapsulate pooling management
    /// </summary>
    public class RoomImprovementViewController : PooledController<RoomImprovement, RoomImprovementWidgetView>
    {
    }
}
