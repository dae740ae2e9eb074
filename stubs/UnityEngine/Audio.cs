// Stand-in for Unity's audio: clips have a length and sources play for it in simulated time.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency <= 0 ? 0f : (float)samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        [NonSerialized] bool playing;
        [NonSerialized] double playStart;

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled) return false;
                return playing && clip != null && (loop || Time.timeValue < playStart + clip.length);
            }
        }

        /// <summary>
        /// Play outputs no sound and records the clip name in EngineHost.Played; isPlaying turns
        /// false once simulated time passes the clip length.
        /// </summary>
        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (clip == null) return;
            playing = true;
            playStart = Time.timeValue;
            EngineHost.Played.Add(clip.name);
        }

        public void Stop()
        {
            playing = false;
        }

        internal override void EngineEnabled() { if (playOnAwake) Play(); }
        internal override void EngineDisabled() { Stop(); }
    }
}
