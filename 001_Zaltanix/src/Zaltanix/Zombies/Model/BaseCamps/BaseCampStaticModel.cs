namespace Zaltanix.Zombies.Model.BaseCamps
{
    /// <summary>
    /// A base camp's template: its grid size in cells and the row of its ground (rows below it are
    /// underground).
    /// </summary>
    public class BaseCampStaticModel
    {
        public string id;
        public int width;
        public int height;
        public int ground_level;
    }
}
