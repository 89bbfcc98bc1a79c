/*
 * Picks one of four pool controllers, set in the inspector, by the connection's kind. It asks that
 * controller for a piece view and parents the piece under this view. The controller and the piece
 * are kept so Clean can hand the piece back to the same controller before the base cleaning runs.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.Rooms.Connections;
using Zaltanix.Zombies.Model.Rooms.Connections;

namespace Zaltanix.Zombies.Views.Rooms.Connections
{
    /// <summary>
    /// Shows a connection through the pool of its kind, as a piece under this view; cleaning gives
    /// the piece back to that pool.
    /// </summary>
    public class ConnectionView : View<Connection>
    {
        public OpenConnectionController OpenConnectionController;
        public DoorConnectionController DoorConnectionController;
        public WallConnectionController WallConnectionController;
        public StairsConnectionController StairsConnectionController;

        private IController _pieceController;
        private IUpdatableView _piece;

        protected override void Show(Connection model)
        {
            // A connection of any other kind returns here with no piece, and the view shows
            // nothing of its own.
            if (model is OpenConnection) _pieceController = OpenConnectionController;
            else if (model is DoorConnection) _pieceController = DoorConnectionController;
            else if (model is WallConnection) _pieceController = WallConnectionController;
            else if (model is StairsConnection) _pieceController = StairsConnectionController;
            else return;

            _piece = _pieceController.Show(model);
            _piece.GameObject.transform.SetParent(transform);
        }

        public override void Clean()
        {
            if (_piece != null)
            {
                // The piece goes back to the controller that showed it, and the reference is
                // dropped so a second Clean frees nothing twice.
                _pieceController.FreeView(_piece);
                _piece = null;
            }
            base.Clean();
        }
    }
}
