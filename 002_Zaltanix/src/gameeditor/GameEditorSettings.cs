using UnityEngine;

namespace zaltanix.gameeditor
{
    /// <summary>
    /// Layout of the debug overlay, in screen pixels.
    /// </summary>
    [CreateAssetMenu(fileName = "GameEditorSettings", menuName = "Zaltanix/GameEditor Settings")]
    public class GameEditorSettings : ScriptableObject
    {
        public float menuBarPadding = 5;
        public float menuBarHeight = 40;
        public float menuBarButtonWidth = 120;
        public float menuY = 50;
        public float menuWidth = 300;
        public float menuHeight = 500;
        public int fontSize = 14;
        public int toggleSize = 10;

        /// <summary>
        /// On a device every size is multiplied by this, so the overlay stays usable on a small,
        /// dense touch screen.
        /// </summary>
        public float mobileScale = 2;

        private bool _isMobileUIEnabled;

        /// <summary>
        /// Scales the layout once for a device; in the editor the sizes stay as set.
        /// </summary>
        public void EnableMobileUI()
        {
            if (Application.isEditor || _isMobileUIEnabled)
            {
                return;
            }

            _isMobileUIEnabled = true;
            menuBarPadding *= mobileScale;
            menuBarHeight *= mobileScale;
            menuBarButtonWidth *= mobileScale;
            menuY *= mobileScale;
            menuWidth *= mobileScale;
            menuHeight *= mobileScale;
            fontSize = (int)(fontSize * mobileScale);
            toggleSize = (int)(toggleSize * mobileScale);
        }
    }
}
