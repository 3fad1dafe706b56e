// Stand-in for Unity's audio (no sound here): clips with a length, sources that play for that long in game time, the listener's settings.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        bool playing, paused;
        // Time.time when the last clip started by PlayOneShot ends (it plays beside the source's own clip).
        float oneShotEnd = float.NegativeInfinity;
        // Time.time when the clip would have been at position 0; while paused, the position itself.
        float startTime, pausedPosition;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }

        /// <summary>
        /// A pitch at or below zero counts as 1 here, so playback always runs forward. In Unity a
        /// negative pitch plays the clip backward.
        /// </summary>
        float Rate { get { return pitch <= 0f ? 1f : pitch; } }

        float Position { get { return paused ? pausedPosition : (Time.time - startTime) * Rate; } }

        public bool isPlaying
        {
            get
            {
                if (paused) return false;
                if (Time.time < oneShotEnd) return true;
                if (!playing) return false;
                if (clip == null) { playing = false; return false; }
                if (!loop && Position >= clip.length) playing = false;
                return playing;
            }
        }

        public float time
        {
            get
            {
                if (!playing || clip == null) return 0f;
                float p = Position;
                return loop && clip.length > 0f ? p % clip.length : Math.Min(p, clip.length);
            }
            set
            {
                if (paused) pausedPosition = value;
                else startTime = Time.time - value / Rate;
            }
        }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            paused = false;
            startTime = Time.time;
        }

        /// <summary>
        /// The delay is ignored and playback starts at once. Unity waits that many samples, at 44.1
        /// kHz, before starting.
        /// </summary>
        public void Play(ulong delay) { Play(); }

        public void Stop() { playing = false; paused = false; oneShotEnd = float.NegativeInfinity; }

        public void Pause()
        {
            if (!playing || paused) return;
            pausedPosition = Position;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            startTime = Time.time - pausedPosition / Rate;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) oneShotEnd = Math.Max(oneShotEnd, Time.time + clip.length / Rate);
        }

        /// <summary>
        /// Does nothing here. Unity creates a temporary object with an AudioSource at the point and
        /// removes it once the clip ends.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class AudioListener : Behaviour
    {
        static AudioListener() { Engine.Reset += () => { volume = 1f; pause = false; }; }

        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
