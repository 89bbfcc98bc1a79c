using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Zombies.Model.Characters
{
    /// <summary>
    /// A weapon a unit carries, shown on one of its weapon pivots.
    /// </summary>
    public class Weapon : IModel
    {
        public Weapon(WeaponStaticModel template)
        {
            Template = template;
        }

        public string Id { get; set; }

        public WeaponStaticModel Template { get; private set; }
    }
}
