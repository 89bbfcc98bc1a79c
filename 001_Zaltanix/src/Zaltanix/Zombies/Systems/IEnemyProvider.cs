using Zaltanix.Zombies.Model.Enemies;

namespace Zaltanix.Zombies.Systems
{
    /// <summary>
    /// Gives an opponent for an arena battle.
    /// </summary>
    public interface IEnemyProvider
    {
        void Initialize();
        void Provide(System.Action<Enemy> successAction, System.Action failureAction);
    }
}
