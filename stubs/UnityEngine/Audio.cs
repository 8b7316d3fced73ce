// Stand-in for Unity's audio: AudioSource, AudioListener and UnityEngine.Audio's AudioMixer hold their values;
// nothing is heard. An AudioSource remembers what it last played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public AudioClip LastPlayed { get; private set; }
        public void Play() { isPlaying = clip != null; LastPlayed = clip; }
        public void Play(ulong delay) => Play();
        public void PlayOneShot(AudioClip c) { LastPlayed = c; }
        public void PlayOneShot(AudioClip c, float volumeScale) { LastPlayed = c; }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip != null;
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// This returns one new group named after subPath even when nothing matches. Unity returns
        /// only the mixer's existing groups that match.
        /// </summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath) => new[] { new AudioMixerGroup { name = subPath } };
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
