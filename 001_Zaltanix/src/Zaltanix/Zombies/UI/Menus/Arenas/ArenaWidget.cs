/*
 * A Widget subclass whose constructor, InitializeWidget and CleanWidget overrides are all empty.
 */
using Zaltanix.Zombies.UI.Widgets;

namespace Zaltanix.Zombies.UI.Menus.Arenas
{
    public class ArenaWidget : Widget
    {
        public ArenaWidget()
        {
        }

        protected override void InitializeWidget()
        {

        }

        protected override void CleanWidget()
        {

        }
    }
}
