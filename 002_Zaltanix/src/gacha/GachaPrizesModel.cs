namespace zaltanix.gacha
{
    /// <summary>
    /// One prize of a gacha spin: a resource or a character, by id, and how many.
    /// </summary>
    public class GachaPrizesModel
    {
        public const string RESOURCE = "resource";
        public const string CHARACTER = "character";

        public string type;
        public string id;
        public int amount;
    }
}
