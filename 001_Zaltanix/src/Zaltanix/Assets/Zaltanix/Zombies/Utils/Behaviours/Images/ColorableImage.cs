/*
 * Recolours the UI Image on the same GameObject through IColorable, optionally pinning alpha to a
 * fixed value. Initialize must run first: it caches the Image and its starting colour, and Paint
 * does nothing until then.
 */
using UnityEngine;
using Zaltanix.Zombies.Utils.Behaviours;
using UnityEngine.UI;

namespace Zaltanix.Assets.Zaltanix.Zombies.Utils.Behaviours.Images
{
    [RequireComponent(typeof(Image))]
    public class ColorableImage : MonoBehaviour, IColorable, IInitializable
    {
        public bool forceAlpha;
        public float alpha;
        private Image _icon;

        #region IColorable

        public Color InitialColor { get; private set; }
        public Color CurrentColor { get; private set; }

        public void Paint(Color color)
        {
            if (!IsInitialized)
                return;

            // Replaces only the alpha of the incoming colour, so Paint(Color.red) with alpha 0.5
            // gives (1, 0, 0, 0.5).
            if (forceAlpha)
                color.a = alpha;

            _icon.color = color;
            CurrentColor = color;
        }

        #endregion

        #region IInitializable

        public bool IsInitialized { get; private set; }
        public void Initialize()
        {
            if (IsInitialized)
                return;
            
            _icon = GetComponent<Image>();

            InitialColor = _icon.color;
            IsInitialized = true;
        }

        #endregion
    }
}
