using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours
{
    /// <summary>
    /// A part of a unit or widget that can be painted a colour (faction, ready state); it keeps the
    /// colour it started with and the one last painted.
    /// </summary>
    public interface IColorable
    {
        Color InitialColor { get; }
        Color CurrentColor { get; }
        void Paint(Color color);
    }
}
