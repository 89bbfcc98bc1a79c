/*
 * Pools QuestView instances for Quest models through the generic PooledController, with no members
 * of its own.
 */
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Views.Quests;

namespace Zaltanix.Zombies.Controllers.Quests
{
    public class QuestController : PooledController<Quest, QuestView> {}
}
