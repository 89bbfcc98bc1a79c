namespace Zaltanix.Zombies.Model.Rooms
{
    /// <summary>
    /// A room armed with a machine gun.
    /// </summary>
    public class MachineGunRoom : RoomModel
    {
        public MachineGunRoom(RoomStaticModel template, RoomDynamicModel data) : base(template, data)
        {
        }
    }
}
