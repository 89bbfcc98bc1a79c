/*
 * Pools ChapterView instances for Chapter models through the generic PooledController; the class
 * body is empty.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.PvE;
using Zaltanix.Zombies.Views.PvE;

namespace Zaltanix.Zombies.Controllers.PvE
{
    public class ChaptersController : PooledController<Chapter, ChapterView> {}
}
