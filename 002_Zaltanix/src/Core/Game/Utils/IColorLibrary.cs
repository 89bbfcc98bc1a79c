using UnityEngine;
namespace Zaltanix.Core.Game.Utils
{
    /// <summary>
    /// Gives the colour that goes with a key, such as a resource id or a rarity.
    /// </summary>
    public interface IColorLibrary
    {
        Color GetAssociatedColor(string key);
    }
}
