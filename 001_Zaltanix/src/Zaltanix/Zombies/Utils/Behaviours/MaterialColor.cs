/*
 * Tints a colour property of the Renderer's material through IColorable, either on the shared
 * material or on the renderer's own material instance. Awake caches the renderer and reads the
 * starting colour from the shared material, so Paint is ignored until Awake has run.
 */
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours
{
	public class MaterialColor : MonoBehaviour, IColorable
	{
        public enum EMaterialMode
        {
            Single,
            Shared
        }

        public EMaterialMode materialMode;
        public string colorPropertyName = "_Color";

        private Renderer _renderer;

        private bool _initialized;

        #region IColorable

        public Color InitialColor { get; private set; }
        public Color CurrentColor { get; private set; }

        public void Paint(Color color)
        {
            if (!_initialized)
                return;

            switch (materialMode)
            {
                case EMaterialMode.Shared:
                    // Changes the material asset itself, so every renderer sharing it takes the
                    // new colour.
                    _renderer.sharedMaterial.SetColor(colorPropertyName, color);
                    break;
                case EMaterialMode.Single:
                    // Reading material gives this renderer its own material instance, so only this
                    // object changes.
                    _renderer.material.SetColor(colorPropertyName, color);
                    break;
            }

            CurrentColor = color;
        }

        #endregion

        private void Awake()
        {
            _initialized = false;

            _renderer = GetComponent<Renderer>();

            InitialColor = _renderer.sharedMaterial.GetColor(colorPropertyName);
            CurrentColor = InitialColor;

            _initialized = true;
        }
    }
}
