using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.ui
{
    /// <summary>
    /// The menus the game can load on demand, each with the additive scene that holds it.
    /// </summary>
    public class UISettings : ScriptableObject
    {
        public List<MenuModel> menus = new List<MenuModel>();

        /// <summary>
        /// Returns null when the name is unknown.
        /// </summary>
        public MenuModel GetMenuByName(string menuName)
        {
            for (int i = 0; i < menus.Count; i++)
            {
                if (menus[i].menuName == menuName)
                {
                    return menus[i];
                }
            }
            return null;
        }
    }
}
