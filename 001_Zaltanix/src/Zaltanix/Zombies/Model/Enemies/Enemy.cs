using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Zombies.Model.Enemies
{
    /// <summary>
    /// An arena opponent of the local player's enemy list.
    /// </summary>
    public class Enemy : IModel
    {
        public EnemyDynamicModel Data { get; private set; }

        public Enemy(EnemyDynamicModel data)
        {
            Data = data;
        }

        public string Id
        {
            get { return Data.id; }
            set { Data.id = value; }
        }
    }
}
