/*
 * Pools the marker objects laid over a room during improvement placement; FreeAllViews hands each
 * pooled element's scene object back to the pool.
 */
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Zombies.Controllers.Rooms.Improvements
{
    public class RoomGadgetsSectorController : GenericPooledController
    {
        public void FreeAllViews()
        {
            for (int i = 0; i < pool.pooledElements.Count; i++)
            {
                pool.Free(pool.pooledElements[i].sceneObject);
            }
        }
    }
}
