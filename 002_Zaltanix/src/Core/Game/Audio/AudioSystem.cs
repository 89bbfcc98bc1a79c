using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Core.Game.Audio
{
    /// <summary>
    /// Plays the game's clips by name on one channel per category. Music and hero voices hold one
    /// clip at a time (music loops); sounds play over each other.
    /// </summary>
    public class AudioSystem : MonoBehaviour
    {
        public enum ECategory { Sounds, MUSIC, HERO }

        public enum EPlayMode { REPLACE, SKIP_IF_PLAYING }

        /// <summary>
        /// A clip does not cut one of higher priority that still plays on its channel.
        /// </summary>
        public enum EPriority { NORMAL, HIGH }

        public List<AudioClip> clips = new List<AudioClip>();

        private readonly Dictionary<ECategory, AudioSource> _channels = new Dictionary<ECategory, AudioSource>();
        private readonly Dictionary<ECategory, EPriority> _priorities = new Dictionary<ECategory, EPriority>();

        /// <summary>
        /// An unknown clip name is only logged.
        /// </summary>
        public void Play(string clipName, ECategory category = ECategory.Sounds, float volume = 1, EPlayMode mode = EPlayMode.REPLACE, EPriority priority = EPriority.NORMAL)
        {
            AudioClip clip = clips.Find(c => c.name == clipName);
            if (clip == null)
            {
                Debug.LogWarning("AudioSystem: no clip " + clipName);
                return;
            }

            AudioSource channel = GetChannel(category);
            if (category == ECategory.Sounds)
            {
                channel.PlayOneShot(clip, volume);
                return;
            }

            if (channel.isPlaying && (mode == EPlayMode.SKIP_IF_PLAYING || priority < _priorities[category]))
            {
                return;
            }

            channel.clip = clip;
            channel.volume = volume;
            channel.loop = category == ECategory.MUSIC;
            channel.Play();
            _priorities[category] = priority;
        }

        public void Stop(ECategory category)
        {
            GetChannel(category).Stop();
        }

        private AudioSource GetChannel(ECategory category)
        {
            AudioSource channel;
            if (!_channels.TryGetValue(category, out channel))
            {
                channel = gameObject.AddComponent<AudioSource>();
                _channels[category] = channel;
                _priorities[category] = EPriority.NORMAL;
            }
            return channel;
        }
    }
}
