/*
 * Recolours a particle system's colour-over-lifetime gradient while keeping its fade. Paint
 * rebuilds the gradient with every colour key set to the given colour at its original time, and
 * copies each alpha key unchanged. Initialize must succeed first; it finds the ParticleSystem on
 * the same GameObject and records the main module's start colour as InitialColor.
 */
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours.Particles
{
    public class ParticleOverLifetimeColor : MonoBehaviour, IColorable, IInitializable
    {
        private ParticleSystem _particleSystem;

        private ParticleSystem.MainModule _particleSettings;

        public Color InitialColor { get; private set; }

        public Color CurrentColor { get; private set; }

        public void Paint(Color color)
        {
             if (!IsInitialized)
            {
                return;
            }
            
            // The module and gradient are read fresh on each call, so a repaint keeps the key
            // times and alphas left by the previous one.
            ParticleSystem.ColorOverLifetimeModule col = _particleSystem.colorOverLifetime;
            ParticleSystem.MinMaxGradient gradient = col.color;
            
            Gradient grad = new Gradient();
            
            // The arrays are sized from the current gradient, so the key count stays the same:
            // colour keys at times 0, 0.5 and 1 become three keys of the new colour at those
            // times.
            GradientColorKey[] ck = new GradientColorKey[gradient.gradient.colorKeys.Length];
            GradientAlphaKey[] ak = new GradientAlphaKey[gradient.gradient.alphaKeys.Length];

            for (int i = 0; i < gradient.gradient.colorKeys.Length; i++)
            {
                ck[i] = new GradientColorKey(color, gradient.gradient.colorKeys[i].time);
            }
            
            for (int i = 0; i < gradient.gradient.alphaKeys.Length; i++)
            {
                ak[i] = new GradientAlphaKey(gradient.gradient.alphaKeys[i].alpha, gradient.gradient.alphaKeys[i].time);
            }

            // The result is a flat colour that still follows the old alpha curve.
            grad.SetKeys(ck, ak);

            // Assigning back through the module applies the gradient to the live system, using
            // Gradient's implicit conversion to MinMaxGradient.
            col.color = grad;
        }

        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
            if (IsInitialized)
            {
                return;
            }

            _particleSystem = GetComponent<ParticleSystem>();
            if (_particleSystem == null)
            {
                return;
            }
            
            _particleSettings = _particleSystem.main;
            // This comes from the start colour, not from the lifetime gradient.
            InitialColor = _particleSettings.startColor.color;
            CurrentColor = InitialColor;
            IsInitialized = true;
        }
    }
}
