/*
 * Provides an IMGUI debug overlay that runs only in the editor or in debug builds. Holding the
 * primary mouse button or touch still for one second shows or hides the overlay. Menus register by
 * name, and those flagged showInMenuBar get a button in the top bar. Opening a menu disables the
 * previous one and enables the new one, and the current menu is drawn in a left pane. A stack of
 * menu names lets a menu push sub-menus and go back to earlier ones. One instance is kept in the
 * static instance property, which is set in Awake.
 */
using UnityEngine;
using Zenject;
using System;
using System.Collections.Generic;

namespace zaltanix.gameeditor
{
    public class GameEditor : MonoBehaviour
    {
        // Constants
        private const float TOGGLE_PRESS_TIME = 1.0f;
        /// <summary>
        /// Squared pixel distance, compared against sqrMagnitude so no square root is needed. The
        /// pointer must stay within 2 pixels of where the press started.
        /// </summary>
        private const float MAX_PRESS_DISTANCE_SQR = 2 * 2;

        [HideInInspector]
        [Inject]
        public GameEditorSettings settings;

        // Debug Menu
        public static GameEditor instance { get; private set; }
        
        // Current Menu
        private Dictionary<string, IGameEditorMenu> _menusDictionary;
        /// <summary>
        /// Holds the registered menus that appear as bar buttons, in registration order.
        /// </summary>
        private List<IGameEditorMenu> _menuBarMenusList;
        /// <summary>
        /// An empty name means no menu is open, and isMenuSelected is derived from it.
        /// </summary>
        private string _currentMenuName = string.Empty;

        // Menus stack
        private List<string> _menuStack = new List<string>();

        // Flags
        public bool isShown { get; private set; }
        public bool isLeftPaneOpen { get { return isMenuSelected; } }
        public bool isMenuSelected { get { return !string.IsNullOrEmpty(_currentMenuName); } }
        private bool _isGUIStyleApplied;

        // Toggle Button
        private float _pressTime;
        private Vector3 _startPressPosition;
        /// <summary>
        /// Set once a hold reaches TOGGLE_PRESS_TIME, so a long hold toggles the overlay only once
        /// until the button is released.
        /// </summary>
        private bool _pressHandled;

        /// <summary>
        /// Menus registered before Awake are dropped silently, because the dictionary is still null
        /// then. A duplicate name makes Dictionary.Add throw.
        /// </summary>
        public void RegisterMenu(IGameEditorMenu menu)
        {
            if (_menusDictionary != null)
            {
                _menusDictionary.Add(menu.name, menu);
                if (menu.showInMenuBar)
                {
                    _menuBarMenusList.Add(menu);
                }
            }
        }

        /// <summary>
        /// Callers must check isMenuSelected first. With no menu open, the empty name is looked up
        /// and the indexer throws.
        /// </summary>
        public IGameEditorMenu GetCurrentMenu()
        {
            IGameEditorMenu currentMenu = _menusDictionary[_currentMenuName];

            return currentMenu;
        }
        
        /// <summary>
        /// Saves the current menu name so PopMenu can return to it. For example, opening "Audio"
        /// from "Settings" stacks "Settings". When nothing is open, nothing is stacked.
        /// </summary>
        public void PushMenu(string menuName)
        {
            if (isMenuSelected)
            {
                _menuStack.Add(_currentMenuName);
            }

            EnableMenu(menuName);
        }

        /// <summary>
        /// With an empty stack this does nothing, so the current menu stays open.
        /// </summary>
        public void PopMenu()
        {
            if (_menuStack.Count > 0)
            {
                int lastIndex = _menuStack.Count - 1;
                string menuName = _menuStack[lastIndex];
                _menuStack.RemoveAt(lastIndex);

                EnableMenu (menuName);
            }
        }

        /// <summary>
        /// Drops any history, so Back from the new root menu does nothing.
        /// </summary>
        public void StartNewMenuStack(string menuName)
        {
            _menuStack.Clear();
            PushMenu(menuName);
        }

        public void GoBack()
        {
            PopMenu();
        }

        public void ClearMenu()
        {
            _menuStack.Clear();
            EnableMenu(string.Empty);
        }

        /// <summary>
        /// Hit test against the same layout values that OnGUI uses. With padding 10 and bar height
        /// 50, any y below 60 counts as the bar. The left column counts only while a pane is open.
        /// </summary>
        public bool InGameEditor(float x, float y)
        {
            if (!isShown)
            {
                return false;
            }

            if (y < settings.menuBarPadding + settings.menuBarHeight)
            {
                return true;
            }

            if (isLeftPaneOpen && x < settings.menuWidth + settings.menuBarPadding)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The name must be registered or empty. The old menu is disabled before the name changes
        /// so that only one menu is ever enabled. An empty name just closes the current menu.
        /// </summary>
        private void EnableMenu(string dispName)
        {
            if (isMenuSelected)
            {
                var currentMenu = _menusDictionary[_currentMenuName];
                currentMenu.Disable();
            }

            _currentMenuName = dispName;

            if (isMenuSelected)
            {
                var currentMenu = _menusDictionary[_currentMenuName];
                currentMenu.Enable();
            }
        }

        /// <summary>
        /// A second GameEditor destroys its own GameObject and keeps the existing instance.
        /// </summary>
        private void Awake()
        {
            if (GameEditor.instance != null)
            {
                GameObject.DestroyObject(this.gameObject);
                return;
            }

            GameEditor.instance = this;
            _menusDictionary = new Dictionary<string, IGameEditorMenu>();
            _menuBarMenusList = new List<IGameEditorMenu>();
        }

        /// <summary>
        /// Runs after Zenject fills settings.
        /// </summary>
        [Inject]
        private void OnInject()
        {
            if(settings != null)
            {
                settings.EnableMobileUI();
            }
        }

        private void OnDestroy()
        {
            if(GameEditor.instance == this)
            {
                GameEditor.instance = null;
            }
        }

        private void Update()
        {
            // Hold time builds up only while button 0 is down. The start position is captured on
            // the first held frame, when _pressTime is still 0.
            if (UnityEngine.Application.isEditor || Debug.isDebugBuild)
            {
                if (Input.GetMouseButton(0))
                {
                    if(_pressTime == 0)
                    {
                        _startPressPosition = Input.mousePosition;
                    }

                    _pressTime += Time.deltaTime;
                }
                else
                {
                    // Releasing the button resets both the timer and the handled flag, so the next
                    // hold starts fresh.
                    _pressHandled = false;
                    _pressTime = 0;
                }                
                
                if (!_pressHandled && _pressTime >= TOGGLE_PRESS_TIME)
                {
                    _pressHandled = true;
                    // If the pointer moved more than 2 pixels, the hold is consumed without a
                    // toggle.
                    if ((Input.mousePosition - _startPressPosition).sqrMagnitude < MAX_PRESS_DISTANCE_SQR)
                    {
                        Toggle();
                    }
                }
            }
        }

        private void Toggle()
        {
            if (!isShown)
            {
                isShown = true;
            }
            else
            {
                isShown = false;
            }
        }

        private void OnGUI()
        {
            if(!isShown)
            {
                return;
            }

            // Lazyload global gui style
            if (!_isGUIStyleApplied)
            {
                _isGUIStyleApplied = true;
                RefreshGUIStyle();
            }

            // Menu Bar
            Rect menuBarRect = new Rect(settings.menuBarPadding, settings.menuBarPadding, Screen.width - 2 * settings.menuBarPadding, settings.menuBarHeight);
            GUILayout.BeginArea(menuBarRect);
            GUILayout.BeginHorizontal("box");

            for(int i=0; i<_menuBarMenusList.Count; i++)
            {
                IGameEditorMenu menu = _menuBarMenusList[i];
                if (GUILayout.Button(menu.name, GUILayout.Width(settings.menuBarButtonWidth)))
                {
                    // Clicking the open menu's button closes it, and clicking any other button
                    // starts a new stack.
                    if(_currentMenuName == menu.name)
                    {
                        ClearMenu();
                    }
                    else
                    {
                        StartNewMenuStack(menu.name);
                    }
                }
            }

            GUILayout.EndHorizontal();
            GUILayout.EndArea();

            // Panes
            if (isMenuSelected)
            {
                Rect menuRect = new Rect(settings.menuBarPadding, settings.menuY, settings.menuWidth, settings.menuHeight);
                GUILayout.BeginArea(menuRect);
                GUILayout.BeginVertical("box");

                GetCurrentMenu().DrawEditor();

                GUILayout.EndVertical();
                GUILayout.EndArea();
            }
        }

        /// <summary>
        /// Changes the shared GUI.skin, so every control drawn with the default skin afterwards
        /// uses these font sizes and word wrapping.
        /// </summary>
        private void RefreshGUIStyle()
        {
            int size = settings.fontSize;

            GUI.skin.box.fontSize = size;
            GUI.skin.box.wordWrap = true;
            GUI.skin.button.fontSize = size;
            GUI.skin.button.wordWrap = true;
            GUI.skin.label.fontSize = size;
            GUI.skin.label.wordWrap = true;
            GUI.skin.toggle.fontSize = size;
            GUI.skin.toggle.wordWrap = true;
            GUI.skin.textArea.fontSize = size;
            GUI.skin.textArea.wordWrap = true;
            GUI.skin.textField.fontSize = size;
            GUI.skin.textField.wordWrap = true;
            GUI.skin.window.fontSize = size;
            GUI.skin.window.wordWrap = true;

            // The toggle is drawn as its image only, padded by toggleSize on every side to enlarge
            // the box.
            GUI.skin.toggle.border = new RectOffset(0, 0, 0, 0);
            GUI.skin.toggle.overflow = new RectOffset(0, 0, 0, 0);
            GUI.skin.toggle.imagePosition = ImagePosition.ImageOnly;

            int toggleSize = settings.toggleSize;
            GUI.skin.toggle.padding.bottom = toggleSize;
            GUI.skin.toggle.padding.right = toggleSize;
            GUI.skin.toggle.padding.left = toggleSize;
            GUI.skin.toggle.padding.top = toggleSize;
        }

        /// <summary>
        /// Gizmos are drawn only while the overlay is shown and a menu is open.
        /// </summary>
        private void OnDrawGizmos()
        {
            if(isShown)
            {
                if(isMenuSelected)
                {
                    GetCurrentMenu().DrawGizmos();
                }
            }
        }
    }
}
