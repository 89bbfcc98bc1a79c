/*
 * Plain data holders for loading menus. MenuSceneLoadModel tracks one scene being loaded
 * additively, its AsyncOperation, and the menus requested from it. Each request is a
 * MenuLoadModel, which later receives its Transform and a callback. LastMainMenuModel pairs a
 * BasicMenu with an arbitrary model object.
 */
using System;
using System.Collections.Generic;
using DoozyUI;
using UnityEngine;

namespace zaltanix.ui
{
    public class LastMainMenuModel
    {
        public BasicMenu menu;
        public object model;
    }

    public class MenuLoadModel
    {
        public string menuName;
        public Transform menu;
        
        /// <summary>
        /// Called when the <see cref="UIElement"/> of the menu is ready.
        /// </summary>
        public Action<UIElement> uiElementLoadedCallback;
    }

    public class MenuSceneLoadModel
    {
        public string sceneName;
        public AsyncOperation asyncOperation;
        public List<MenuLoadModel> menusToShow = new List<MenuLoadModel>();

        /// <summary>
        /// Finds or creates the entry for menuName and appends the callback with +=. Two requests
        /// for the same menu before loading finishes are therefore both notified, in request order.
        /// </summary>
        public MenuLoadModel AddMenuToShow(string menuName, Action<UIElement> uiElementLoadedCallback)
        {
            MenuLoadModel model = AddMenuToShow(menuName);
            model.uiElementLoadedCallback += uiElementLoadedCallback;
            return model;
        }

        /// <summary>
        /// Returns the existing entry with this name, or creates and appends one, so this method
        /// never adds a second entry for the same name.
        /// </summary>
        private MenuLoadModel AddMenuToShow(string menuName)
        {
            MenuLoadModel menu = null;
            for (int i = 0; i < menusToShow.Count; i++)
            {
                var menuInList = menusToShow[i];
                if (menuInList.menuName == menuName)
                {
                    menu = menuInList;
                    break;
                }
            }

            if (menu == null)
            {
                menu = new MenuLoadModel();
                menu.menuName = menuName;
                menusToShow.Add(menu);
            }
            return menu;
        }

        /// <summary>
        /// Returns the first entry with this name, or null when that menu was not requested from
        /// this scene.
        /// </summary>
        public MenuLoadModel GetMenuToShow(string menuName)
        {
            MenuLoadModel menu = null;
            for (int i = 0; i < menusToShow.Count; i++)
            {
                var menuInList = menusToShow[i];
                if (menuInList.menuName == menuName)
                {
                    menu = menuInList;
                    break;
                }
            }
            return menu;
        }
    }
}
