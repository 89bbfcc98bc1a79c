using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Obstacles;

namespace Zaltanix.Zombies.Views.Obstacles
{
    /// <summary>
    /// An obstacle of the base camp that units meet on their way. OnAction is what a unit asks of
    /// it when it reaches it (e.g. "Management": a worker passes through).
    /// </summary>
    public abstract class ObstacleView : View<Obstacle>
    {
        public virtual void OnAction(string action)
        {
        }
    }
}
