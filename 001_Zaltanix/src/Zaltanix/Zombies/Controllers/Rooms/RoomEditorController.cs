/*
 * Pooled controller pairing RoomEditor models with RoomEditorView instances; all behaviour comes
 * from its generic base.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Views.Rooms;

namespace Zaltanix.Zombies.Controllers.Rooms
{
    public class RoomEditorController : PooledController<RoomEditor, RoomEditorView>
    {
    }
}
