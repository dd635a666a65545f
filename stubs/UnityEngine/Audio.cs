// Stand-in for the Unity engine's AudioSource, AudioClip and AudioMixer: sounds "play" for the clip's length, nothing is heard (stubs/UnityEngine, UnityEngine.Audio).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        AudioClip() { }
        public static AudioClip Blank(string name, float length) => new AudioClip { name = name, length = length };
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => Blank(name, (float)lengthSamples / frequency);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, playOnAwake = true;
        float playingUntil = -1, oneShotsUntil = -1;
        bool wasOn;

        static float Now => Time.unscaledTime;
        float Length(AudioClip c) => c == null ? 0 : c.length / Math.Max(Math.Abs(pitch), 0.01f);

        public bool isPlaying => Now < Math.Max(playingUntil, oneShotsUntil);
        public void Play()
        {
            if (!isActiveAndEnabled || clip == null) return;
            playingUntil = loop ? float.PositiveInfinity : Now + Length(clip);
        }
        public void Stop() { playingUntil = oneShotsUntil = -1; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (isActiveAndEnabled && clip != null) oneShotsUntil = Math.Max(oneShotsUntil, Now + Length(clip));
        }

        internal override void Sync(bool active)
        {
            bool on = active && enabled;
            if (on && !wasOn && playOnAwake) Play();
            if (!on && wasOn) Stop();
            wasOn = on;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Any name is accepted, and an unset one reads as 0 with true; Unity returns false when
        /// the name is not an exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { if (!values.TryGetValue(name, out value)) value = 0; return true; }
    }
}
