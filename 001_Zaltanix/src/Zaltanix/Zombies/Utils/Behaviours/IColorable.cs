using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours
{
    /// <summary>
    /// Something that can be painted in a colour and remembers the colour it started with.
    /// </summary>
    public interface IColorable
    {
        Color InitialColor { get; }

        Color CurrentColor { get; }

        void Paint(Color color);
    }
}
