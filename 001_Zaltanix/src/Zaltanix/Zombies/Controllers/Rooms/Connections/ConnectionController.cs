/*
 * Provides pooled connection views and hands each one the four injected sub-controllers for open,
 * door, wall and stairs connections, so the view can use those pools itself.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms.Connections;
using Zaltanix.Zombies.Views.Rooms.Connections;
using UnityEngine;
using Zenject;
using Connection = Zaltanix.Zombies.Model.Rooms.Connections.Connection;

namespace Zaltanix.Zombies.Controllers.Rooms.Connections
{
    public class ConnectionController : PooledController<Connection, ConnectionView>
    {
        /// <summary>
        /// Filled in by Zenject and hidden from the inspector; ProvideView copies them onto each
        /// view.
        /// </summary>
        [Inject, HideInInspector]
        public OpenConnectionController   OpenConnectionController;

        [Inject, HideInInspector]
        public DoorConnectionController   DoorConnectionController;

        [Inject, HideInInspector]
        public WallConnectionController   WallConnectionController;

        [Inject, HideInInspector]
        public StairsConnectionController StairsConnectionController;

        /// <summary>
        /// Every view the base provides gets the references before it is returned to the caller.
        /// </summary>
        protected override ConnectionView ProvideView()
        {
            var view = base.ProvideView();

            // Pass injected pools to view.
            view.OpenConnectionController   = OpenConnectionController;
            view.DoorConnectionController   = DoorConnectionController;
            view.WallConnectionController   = WallConnectionController;
            view.StairsConnectionController = StairsConnectionController;
            
            return view;
        }
    }
}
