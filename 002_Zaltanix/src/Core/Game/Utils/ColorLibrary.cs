/*
 * Unity asset that maps string keys to colors, editable in the Inspector; lookups scan the array
 * in order.
 */
using UnityEngine;
namespace Zaltanix.Core.Game.Utils
{
    [CreateAssetMenu(fileName = "ColorLibrary", menuName = "Zaltanix/Settings/Color Library")]
    public class ColorLibrary : ScriptableObject, IColorLibrary
    {
        [System.Serializable]
        public struct ColorLibraryNode
        {
            public string key;
            public Color color;
        }

        public ColorLibraryNode[] colors;
        public Color defaultColor = Color.white;

        /// <summary>
        /// Returns the color of the first node whose key equals the argument exactly, so with
        /// duplicate keys the earlier entry wins; with no match, or an empty array, returns
        /// defaultColor.
        /// </summary>
        public Color GetAssociatedColor(string key)
        {
            for (int i = 0; i < colors.Length; i++)
            {
                if (colors[i].key == key)
                {
                    return colors[i].color;
                }
            }
            return defaultColor;
        }
    }
}
