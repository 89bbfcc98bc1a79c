namespace Zaltanix.Zombies.Model.Rooms
{
    /// <summary>
    /// A junkyard: a room that produces materials (ResourcesProduction on its view).
    /// </summary>
    public class Junkyard : RoomModel
    {
        public Junkyard(RoomStaticModel template, RoomDynamicModel data) : base(template, data)
        {
        }
    }
}
