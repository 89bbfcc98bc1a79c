/*
 * Pools ResourceView instances for Resource models through the generic PooledController; the class
 * body is empty.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Resources;
using Zaltanix.Zombies.Views.Resources;

namespace Zaltanix.Zombies.Controllers.Resources
{
    public class ResourcesUIController : PooledController<Resource, ResourceView>
    {
    }
}
