namespace Zaltanix.Assets.Zaltanix.Zombies.Utils.Behaviours
{
    /// <summary>
    /// A part of an object that shows whether the object is selected (an outline, a marker...).
    /// </summary>
    public interface ISelectable
    {
        void Select();

        void Deselect();
    }
}
