using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Zombies.Model.BaseCamps
{
    /// <summary>
    /// One cell of a base camp's grid; its id is made from its column and row ("Sector_3_2").
    /// </summary>
    public class Sector : IModel
    {
        public string Id { get; set; }
        public int X { get; private set; }
        public int Y { get; private set; }

        public Sector(int x, int y)
        {
            X = x;
            Y = y;
            Id = "Sector_" + x + "_" + y;
        }
    }
}
