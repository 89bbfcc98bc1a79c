/*
 * Moves a one-shot effect from originPoint to targetPoint with a DOTween tween lasting duration
 * seconds. It stops the effect stopDelay seconds later, so the particles can finish. Play resets
 * the timer and starts the particle system with its children. Update adds frame time and calls
 * Stop once the total has passed.
 */
using DG.Tweening;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours.Particles
{
    public class TravelParticle : OneShotFx
    {
        /// <summary>
        /// This is hidden in the inspector and is read by Play, so code must set it before calling
        /// Play.
        /// </summary>
        [HideInInspector]
        public Vector3 originPoint;
        
        [HideInInspector]
        public Vector3 targetPoint;
        
        public float duration;
        
        public float stopDelay;

        private float _timeElapsed;

        private float _realDuration;

        public override void Play()
        {
            base.Play();
            
            transform.position = originPoint;
            
            transform.DOMove(targetPoint, duration);

            IsPlaying = true;
            _timeElapsed = 0;
            // With duration 1 and stopDelay 0.5, the effect stops 1.5 seconds after Play, half a
            // second after the tween arrives.
            _realDuration = duration + stopDelay;
            
            _particleSystem.Play(true);
        }

        protected override void Update()
        {
            if (!IsPlaying)
            {
                return;
            }

            // Stop runs on the first frame at or past the total, so the real stop can be up to one
            // frame late.
            if (_timeElapsed >= _realDuration)
            { 
                Stop();   
            }
            else
            {
                _timeElapsed += Time.deltaTime;
            }
        }
    }
}
