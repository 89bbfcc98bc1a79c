namespace Zaltanix.Zombies.Model.Enemies
{
    /// <summary>
    /// An opponent the server offers for the arena, by the id of its player.
    /// </summary>
    public class EnemyDynamicModel
    {
        public string id;
    }
}
