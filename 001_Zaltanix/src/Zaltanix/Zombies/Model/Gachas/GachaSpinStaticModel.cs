namespace Zaltanix.Zombies.Model.Gachas
{
    /// <summary>
    /// The game's gacha spin offer: the core offer plus what the store shows of it, the characters
    /// it gives, the guaranteed resource and characters by rarity, and the texture of its pack.
    /// </summary>
    public class GachaSpinStaticModel : zaltanix.corebase.GachaSpinStaticModel
    {
        public int characters_amount;
        public string guaranteed_resource;
        public int guaranteed_resource_amount;
        public int[] guaranteed_characters_amount;
        public string[] guaranteed_characters_rarity;
        public string texture;
    }
}
