/*
 * Serializable pairing of a menu name with the scene that contains it.
 */
using System;
using UnityEngine;

namespace zaltanix.ui
{
    [Serializable]
    public class MenuModel
    {
        public string menuName;
        public string sceneName;
    }
}
