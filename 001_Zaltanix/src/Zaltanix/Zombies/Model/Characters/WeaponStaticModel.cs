namespace Zaltanix.Zombies.Model.Characters
{
    /// <summary>
    /// A weapon's kind: its id and its type; together they name the pool of its view.
    /// </summary>
    public class WeaponStaticModel
    {
        public string weapon_id;
        public string weapon_type;
    }
}
