/*
 * Binds QuestGroup models to QuestGroupView through MonoController; the class declares no members
 * of its own.
 */
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Views.Quests;

namespace Zaltanix.Zombies.Controllers.Quests
{
    public class QuestsGroupController : MonoController<QuestGroup, QuestGroupView> { }
}
