namespace Zaltanix.Zombies.Model.Skills.Actions
{
    /// <summary>
    /// The kinds of thing a unit can target; MAX stands for any kind.
    /// </summary>
    public enum ETargeteableType
    {
        CHARACTER,
        DEFENSE,
        DOOR,
        SOLDIER,
        MAX
    }
}
