using zaltanix.core.model.character;

namespace Zaltanix.Zombies.Model.Characters
{
    /// <summary>
    /// Names the tutorial gives to character roles: its heroes are the player's fighters.
    /// </summary>
    public static class CharacterRole
    {
        public const CharacterStaticModel.ERole HERO = CharacterStaticModel.ERole.Fighter;
    }
}
