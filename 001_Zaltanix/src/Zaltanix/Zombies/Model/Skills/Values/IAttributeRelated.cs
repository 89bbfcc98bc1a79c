namespace Zaltanix.Zombies.Model.Skills.Values
{
    /// <summary>
    /// Something a skill value can be a factor of: it answers its attributes by name
    /// ("strength", "health", "attack_speed", "movement_speed").
    /// </summary>
    public interface IAttributeRelated
    {
        float GetAttribute(string name);
    }
}
