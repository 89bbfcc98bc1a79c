using UnityEngine;

namespace Zaltanix.Zombies.Utils
{
    public static class ComponentExtensions
    {
        /// <summary>
        /// The RectTransform of a UI component's object.
        /// </summary>
        public static RectTransform rectTransform(this Component component)
        {
            return component.transform as RectTransform;
        }
    }
}
