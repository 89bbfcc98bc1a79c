namespace Zaltanix.Zombies.Model.Rooms
{
    /// <summary>
    /// An orchard: a room that produces food from more than one source (ResourcesCombinedProduction on its view).
    /// </summary>
    public class Orchard : RoomModel
    {
        public Orchard(RoomStaticModel template, RoomDynamicModel data) : base(template, data)
        {
        }
    }
}
