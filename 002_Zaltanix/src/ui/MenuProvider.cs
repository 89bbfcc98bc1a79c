/*
 * Finds UI menus by name. When a menu is absent, it loads the menu's scene additively, moves the
 * loaded objects under uiContainer, and then passes the requested UIElement or component to
 * callbacks. Immediate lookups go through DoozyUI's UIManager. Asynchronous requests go through
 * LoadMenu, which keeps one MenuSceneLoadModel per scene in _loadingScenes, so repeated requests
 * for the same scene share one load. A single Refresh coroutine polls those loads each frame: it
 * reparents finished scenes via MoveUIElements, unloads them, and fires the stored callbacks.
 * UnloadAll and Clear stop that coroutine and reset the bookkeeping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DoozyUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace zaltanix.ui
{
    public class MenuProvider : MonoBehaviour
    {
        /// <summary>
        /// Parent that receives every object moved out of a loaded menu scene.
        /// </summary>
        public Transform uiContainer;

        /// <summary>
        /// Game events starting with this prefix request a menu; the text after the first
        /// underscore names it.
        /// </summary>
        private const string LOAD_MENU_PREFIX = "M_";

        [Inject]
        private UISettings _settings;
        [Inject]
        private MenuController _menuController;

        /// <summary>
        /// Indices into _loadingScenes found finished during the current Refresh pass, in ascending
        /// order; cleared at the end of each pass.
        /// </summary>
        private List<int> _elementsToRemove = new List<int>();
        /// <summary>
        /// Scenes whose load has started and has not yet been processed by Refresh; LoadMenu reuses
        /// an existing entry, so each scene name appears at most once.
        /// </summary>
        private List<MenuSceneLoadModel> _loadingScenes = new List<MenuSceneLoadModel>();
        /// <summary>
        /// Every object moved under uiContainer, so UnloadAll can destroy them.
        /// </summary>
        private List<Transform> _loadedMenus = new List<Transform>();
        /// <summary>
        /// Scenes finished in the current pass; their callbacks run only after they have left
        /// _loadingScenes.
        /// </summary>
        private List<MenuSceneLoadModel> _scenesLoadedThisFrame = new List<MenuSceneLoadModel>();

        /// <summary>
        /// Returns the first UIElement UIManager reports for the name, or null when none exists;
        /// this never starts a load.
        /// </summary>
        public UIElement GetUIElementNow(string menuName)
        {
            List<UIElement> instances = UIManager.GetUiElements(menuName);
            if (instances != null && instances.Count > 0)
            {
                return instances[0];
            }
            return null;
        }

        public Transform GetUITransformNow(string menuName)
        {
            return GetMenuNow<Transform>(menuName);
        }

        /// <summary>
        /// Returns null if the element is absent; otherwise returns whatever GetComponent&lt;T&gt;
        /// gives, which is also null when the element lacks T.
        /// </summary>
        public T GetMenuNow<T>(string menuName) where T : Component
        {
            UIElement menuElement = GetUIElementNow(menuName);
            if (menuElement != null) return menuElement.GetComponent<T>();
            return null;
        }

        /// <summary>
        /// If the menu already exists, the callback runs at once and synchronously. Otherwise the
        /// request is queued on its scene's load, and the callback runs from Refresh at least one
        /// frame later, receiving GetComponent&lt;T&gt; of the loaded UIElement.
        /// </summary>
        public void GetMenu<T>(string menuName, Action<T> menuLoadedCallback = null) where T : Component
        {
            T menu = GetMenuNow<T>(menuName);
            if (menu != null)
            {
                if (menuLoadedCallback != null)
                {
                    menuLoadedCallback(menu);
                }
                return;
            }

            LoadMenu(menuName, (sceneModel) =>
            {
                sceneModel.AddMenuToShow(menuName, (receivedMenu) =>
                {
                    if (menuLoadedCallback != null)
                    {
                        menuLoadedCallback(receivedMenu.GetComponent<T>());
                    }
                });
            });
        }

        public void GetUIElement(string menuName, Action<UIElement> uiElementLoadedCallback = null)
        {
            UIElement menuElement = GetUIElementNow(menuName);
            if (menuElement != null)
            {
                if (uiElementLoadedCallback != null)
                {
                    uiElementLoadedCallback(menuElement);
                }
                return;
            }
            LoadMenu(menuName, (sceneModel) =>
            {
                sceneModel.AddMenuToShow(menuName, uiElementLoadedCallback);
            });
        }

        public void GetUITransform(string menuName, Action<Transform> uiTransformLoadedCallback = null)
        {
            GetMenu<Transform>(menuName, uiTransformLoadedCallback);
        }

        /// <summary>
        /// True only when UIManager already knows an element of this name; a menu whose scene is
        /// still loading reports false here.
        /// </summary>
        public bool IsMenuLoaded(string menuName)
        {
            List<UIElement> instances = UIManager.GetUiElements(menuName);
            bool isInScene = instances != null && instances.Count > 0;

            return isInScene;
        }

        /// <summary>
        /// Looks up the menu's scene in _settings and reports whether that scene is loading and
        /// this particular menu was requested from it. Once Refresh processes the scene, its entry
        /// is removed and this returns false again.
        /// </summary>
        public bool IsMenuLoading(string menuName)
        {
            var model = _settings.GetMenuByName(menuName);
            var sceneModel = GetSceneModel(model.sceneName);
            if (sceneModel != null)
            {
                var targetModel = sceneModel.GetMenuToShow(model.menuName);
                if (targetModel != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Destroys every moved menu object, then resets the bookkeeping via Clear.
        /// </summary>
        public void UnloadAll()
        {
            for (int i = 0; i < _loadedMenus.Count; i++)
            {
                var menu = _loadedMenus[i];
                Destroy(menu.gameObject);
            }
            Clear();
        }

        /// <summary>
        /// Stops Refresh and forgets all pending loads without running their callbacks. Scenes
        /// still loading are not unloaded here, and objects already moved are not destroyed.
        /// </summary>
        public void Clear()
        {
            StopAllCoroutines();
            _loadedMenus.Clear();
            _loadingScenes.Clear();
            _scenesLoadedThisFrame.Clear();
        }

        private void LoadMenu(string menuName, Action<MenuSceneLoadModel> addMenuToShowCallback)
        {
            var model = _settings.GetMenuByName(menuName);

            LoadMenu(model, addMenuToShowCallback);
        }

        /// <summary>
        /// If the scene is already loading, the callback only registers the menu on the existing
        /// model. Otherwise a new additive load starts, and the callback registers the menu before
        /// the model joins _loadingScenes. Refresh cannot see the model earlier, because the
        /// coroutine yields a frame before each check.
        /// </summary>
        private void LoadMenu(MenuModel menuModel, Action<MenuSceneLoadModel> addMenuToShowCallback)
        {
            MenuSceneLoadModel sceneModel = GetSceneModel(menuModel.sceneName);
            if (sceneModel != null)
            {
                addMenuToShowCallback(sceneModel);
            }
            else
            {
                var loadSceneMode = LoadSceneMode.Additive;
                AsyncOperation asyncOp = SceneManager.LoadSceneAsync(menuModel.sceneName, loadSceneMode);

                sceneModel = new MenuSceneLoadModel();
                addMenuToShowCallback(sceneModel);
                sceneModel.sceneName = menuModel.sceneName;
                sceneModel.asyncOperation = asyncOp;

                _loadingScenes.Add(sceneModel);

                // Refresh loops until _loadingScenes is empty, so a coroutine starts only when the
                // list grows from empty to one entry; later loads are picked up by the running
                // one.
                if (_loadingScenes.Count == 1)
                {
                    StartCoroutine(Refresh());
                }
            }
        }

        /// <summary>
        /// Linear search by scene name. Returns null once Refresh has processed the scene, so a
        /// later request for it starts a new load.
        /// </summary>
        private MenuSceneLoadModel GetSceneModel(string sceneName)
        {
            for (int i = 0; i < _loadingScenes.Count; i++)
            {
                var loadingSceneModel = _loadingScenes[i];
                if (loadingSceneModel.sceneName == sceneName)
                {
                    return loadingSceneModel;
                }
            }
            return null;
        }

        /// <summary>
        /// Each pass waits one frame, then collects finished loads, moves their objects, and
        /// removes them from _loadingScenes. Only after that does it invoke the stored callbacks,
        /// so IsMenuLoading already reports false inside them.
        /// </summary>
        private IEnumerator Refresh()
        {
            do
            {
                yield return null;
                for (int i = 0; i < _loadingScenes.Count; i++)
                {
                    var sceneModel = _loadingScenes[i];
                    if (sceneModel.asyncOperation.isDone)
                    {
                        MoveUIElements(sceneModel);
                        _elementsToRemove.Add(i);
                    }
                }

                for (int i = 0; i < _elementsToRemove.Count; i++)
                {
                    // Each earlier removal shifts later entries down by one; e.g. with indices 1
                    // and 3 of four entries done, it removes index 1−0=1, then 3−1=2, which was
                    // originally 3.
                    int sceneToRemove = _elementsToRemove[i] - i;
                    _scenesLoadedThisFrame.Add(_loadingScenes[sceneToRemove]);
                    _loadingScenes.RemoveAt(sceneToRemove);
                }
                _elementsToRemove.Clear();

                for (int i = 0; i < _scenesLoadedThisFrame.Count; i++)
                {
                    var sceneModel = _scenesLoadedThisFrame[i];
                    for (int j = 0; j < sceneModel.menusToShow.Count; j++)
                    {
                        var menuModel = sceneModel.menusToShow[j];
                        if (menuModel.uiElementLoadedCallback != null)
                        {
                            // menuModel.menu is set by MoveUIElements only when a moved child's
                            // name equals the requested menu name.
                            menuModel.uiElementLoadedCallback(menuModel.menu.GetComponent<UIElement>());
                        }
                    }
                }
                _scenesLoadedThisFrame.Clear();
            } while (_loadingScenes.Count > 0);
        }

        /// <summary>
        /// Locates the loaded content by finding the object named after the first requested menu
        /// and taking its parent. Every child of that parent is moved, not only the requested
        /// menus, and children whose names match a request are recorded on their MenuLoadModel.
        /// Children are copied to a list first because reparenting removes them from sceneBase
        /// during iteration.
        /// </summary>
        private void MoveUIElements(MenuSceneLoadModel sceneModel)
        {
            var loadedMenu = sceneModel.menusToShow[0];
            Transform sceneBase = GameObject.Find(loadedMenu.menuName).transform.parent;
            var children = new List<Transform>(sceneBase.childCount);
            foreach (Transform child in sceneBase)
            {
                children.Add(child);
            }

            for (int i = 0; i < children.Count; i++)
            {
                var child = children[i];
                loadedMenu = sceneModel.GetMenuToShow(child.name);
                
                if (loadedMenu != null)
                {
                    loadedMenu.menu = child;
                }
                _loadedMenus.Add(child);
                // SetParent keeps world position by default, so local scale and position are reset
                // to sit at uiContainer's origin.
                child.SetParent(uiContainer);
                child.localScale = Vector3.one;
                child.localPosition = Vector3.zero;
            }

            // The scene is unloaded only after its objects have left it, so they survive the
            // unload.
            SceneManager.UnloadScene(sceneModel.sceneName);
        }

        /// <summary>
        /// "M_Name" fetches or loads menu Name as a BasicMenu; it is shown as a popup if it is a
        /// PopupMenu, otherwise as the main menu. Only the segment between the first and second
        /// underscore is used, so "M_Shop_Extra" targets "Shop". "Unload" destroys all moved menus.
        /// </summary>
        public void OnGameEvent(string gameEvent)
        {
            if (gameEvent.StartsWith(LOAD_MENU_PREFIX))
            {
                string menuName = gameEvent.Split(new char[] { '_' })[1];
                GetMenu<BasicMenu>(menuName, (menu) =>
                {
                    var popupMenu = menu as PopupMenu;
                    if (popupMenu != null)
                    {
                        popupMenu.Show();
                    }
                    else
                    {
                        _menuController.ShowMainMenu(menu, true);
                    }
                });
            }

            if (gameEvent == "Unload")
            {
                UnloadAll();
            }
        }
    }
}
