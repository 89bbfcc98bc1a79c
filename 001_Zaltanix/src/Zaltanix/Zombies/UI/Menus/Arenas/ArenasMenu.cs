/*
 * Lists the arenas in a scrollable menu and scrolls to one of them when the menu is shown.
 * InitializeMenu asks ArenaController for one view per arena in the warehouse, numbers the views,
 * parents them under the scroll content and then initializes the enemy system. ShowMenu takes a
 * camera snapshot, disables the main camera, refreshes every view and focuses one of them.
 * HideMenu re-enables the main camera, and CleanMenu frees the views through the controller.
 */
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Game;
using Zaltanix.Zombies.Controllers.Arena;
using Zaltanix.Zombies.Model.Arena;
using Zaltanix.Zombies.Model.Config;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Views.Arenas;
using UnityEngine;
using zaltanix.corebase.user;
using zaltanix.ui;
using Zaltanix.Zombies.Systems;
using Zenject;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Zaltanix.Zombies.UI.Menus.Arenas
{
    public class ArenasMenu : Menu
    {
        [Inject]
        private ArenaController _arenaController;
        [Inject]
        private IWarehouse<Arena> _arenasWarehouse;
        [Inject]
        private SnapshotCamera _snapshotCamera;
        [Inject(Id = "mainCamera")]
        private CameraBoxedZoom _mainCamera;
        [Inject]
        private GameStaticModel _staticModel;
        [Inject(Id = "localplayer")]
        private GameDynamicModel _dynamicModel;
        [Inject]
        private IAnalyticsProvider _analytics;
        [Inject]
        private UserController _userController;
        [Inject]
        private MenuProvider _menuProvider;
        [Inject]
        private EnemySystem _enemyProvider;

        public ScrollRect scrollRect;

        [HideInInspector]
        public MainMenu mainMenu;

        /// <summary>
        /// ShowMenu reads element 0, so InitializeMenu must fill this list first and the warehouse
        /// must yield at least one arena.
        /// </summary>
        List<ArenaUIView> _arenaViews;

        protected override void InitializeMenu()
        {
            _arenaViews = new List<ArenaUIView>();

            // The counter makes each view's index equal its position in _arenaViews; for example,
            // the third arena gets index 2.
            var i = 0;
            foreach (Arena arena in _arenasWarehouse)
            {
                var arenaView = _arenaController.Show(arena);
                
                arenaView.index = i;
                arenaView.GameObject.transform.SetParent(scrollRect.content);
                _arenaViews.Add(arenaView);
                i++;
            }
            
            _enemyProvider.Initialize();
        }

        protected override void CleanMenu()
        {
            // The views are freed through the controller before the list is cleared, so a later
            // InitializeMenu starts from an empty list.
            _arenaController.FreeAll();
            _arenaViews.Clear();
        }

        protected override void ShowMenu()
        {
            _snapshotCamera.TakeSnapshot();
            _mainCamera.Camera.enabled = false;
            
            // The first view is the fallback focus when no view passes the check below.
            var focusTarget = _arenaViews[0];

            for (int i = 0; i < _arenaViews.Count; i++)
            {
                // Each view is cleaned, redrawn from its own model and refreshed before the
                // checks, so the checks see current data.
                _arenaViews[i].Clean();
                _arenaViews[i].UpdateView(_arenaViews[i].Model);
                _arenaViews[i].RefreshState();
                // Later matches overwrite earlier ones, so the last qualifying view wins; if views
                // 1 and 2 of 0 to 3 qualify, view 2 is focused.
                if (_arenaViews[i].IsPlayable() && _arenaViews[i].HasEnoughElo())
                {
                    focusTarget = _arenaViews[i];
                }
            }
            
            Focus(focusTarget);
        }

        protected override void HideMenu()
        {
            _mainCamera.Camera.enabled = true;
        }

        private bool HasEnoughLevel()
        {
            var staticModel = _staticModel.GetConfiguration() as ConfigurationStaticModel;
            var requiredLvl = staticModel.pvp_min_level;
            var currentLvl = _dynamicModel.GetCharacter("MAIN_PLAYER").level;
            // An equal level counts as enough: level 5 against a minimum of 5 returns true.
            return currentLvl >= requiredLvl;
        }

        private bool HasNick()
        {
            return _userController.GetNick() != "guest";
        }

        private bool HasSupplies()
        {
            // Only a positive amount counts; zero returns false.
            return _userController.GetResourceAmount("supplies") > 0;
        }

        private void Focus(ArenaUIView arenaView)
        {
            float cellSize = arenaView.rectTransform().rect.width;
            // The offset is the content position minus the target position, both in the scroll
            // rect's local space, plus half a cell in x because Vector3.left is (-1,0,0). For
            // example, content at 0, view at 300 and width 200 give 0 - 300 + 100 = -200.
            scrollRect.content.rectTransform().anchoredPosition = scrollRect.transform.InverseTransformPoint(scrollRect.content.position) - scrollRect.transform.InverseTransformPoint(arenaView.transform.position) - Vector3.left * cellSize * 0.5f;
        }
    }
}
