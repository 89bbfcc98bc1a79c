/*
 * Changes a particle system's start colour while it runs. Initialize must succeed first: it finds
 * the ParticleSystem on the same GameObject and records its start colour as both the initial and
 * the current colour. After that, each Paint overwrites the start colour and remembers it.
 */
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours.Particles
{
    // This bad boy is usefull when wanting to change the originalColor on the fly
    public class ParticleMainColor : MonoBehaviour, IColorable, IInitializable
    {
        private ParticleSystem _particleSystem;

        /// <summary>
        /// Module structs are views onto the live system, so writing through this cached copy still
        /// changes it.
        /// </summary>
        private ParticleSystem.MainModule _particleSettings;
        public Color InitialColor { get; private set; }

        public Color CurrentColor { get; private set; }

        public void Paint(Color color)
        {
            // Paint before a successful Initialize is ignored, and CurrentColor keeps its old
            // value.
            if (!IsInitialized)
            {
                return;
            }
            
            _particleSettings.startColor =  new ParticleSystem.MinMaxGradient(color);
            CurrentColor = color;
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
                // The component stays uninitialized here, so a later Initialize call can try
                // again.
                return;
            }
            
            _particleSettings = _particleSystem.main;
            InitialColor = _particleSettings.startColor.color;
            CurrentColor = InitialColor;
            IsInitialized = true;
        }
    }
}
