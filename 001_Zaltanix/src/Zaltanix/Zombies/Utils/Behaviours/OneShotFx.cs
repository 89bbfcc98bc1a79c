using Zaltanix.Core.Game.Utils.Pools;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours
{
    /// <summary>
    /// An effect that plays once for its lifetime, then stops and goes back to the pool it came
    /// from.
    /// </summary>
    public class OneShotFx : MonoBehaviour
    {
        public float lifetime = 1f;

        [HideInInspector]
        public ObjectPool pool;

        protected ParticleSystem _particleSystem;

        private float _lifeElapsed;

        public bool IsPlaying { get; protected set; }

        protected virtual void Awake()
        {
            _particleSystem = GetComponentInChildren<ParticleSystem>();
        }

        public virtual void Play()
        {
            IsPlaying = true;
            _lifeElapsed = 0;
            if (_particleSystem != null)
            {
                _particleSystem.Play(true);
            }
        }

        protected virtual void Update()
        {
            if (!IsPlaying)
            {
                return;
            }

            _lifeElapsed += Time.deltaTime;
            if (_lifeElapsed >= lifetime)
            {
                Stop();
            }
        }

        /// <summary>
        /// An effect with no pool only stops; a pooled one is freed for the next use.
        /// </summary>
        public virtual void Stop()
        {
            IsPlaying = false;
            if (_particleSystem != null)
            {
                _particleSystem.Stop(true);
            }

            if (pool != null)
            {
                pool.Free(gameObject);
            }
        }
    }
}
