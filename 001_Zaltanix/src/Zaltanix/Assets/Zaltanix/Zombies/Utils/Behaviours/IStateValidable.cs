namespace Zaltanix.Assets.Zaltanix.Zombies.Utils.Behaviours
{
    /// <summary>
    /// A part of an object that shows whether the object's current state (e.g. where it is being
    /// dragged) is valid or not.
    /// </summary>
    public interface IStateValidable
    {
        void AsValid();

        void AsInvalid();
    }
}
