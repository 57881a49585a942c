// Stand-in for the Unity engine's audio (UnityEngine.AudioClip, AudioSource, AudioListener,
// AudioDataLoadState): state only, no sound. AudioSource.Played lists every clip started
// (Play, PlayOneShot, PlayClipAtPoint), for the host and tests.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

    public sealed class AudioClip : Object
    {
        public AudioDataLoadState loadState { get; internal set; } = AudioDataLoadState.Loaded;
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public static readonly List<AudioClip> Played = new List<AudioClip>();

        static AudioSource() { Host.OnReset += Played.Clear; }

        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() { if (clip != null) { Played.Add(clip); isPlaying = true; } }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { Played.Add(clip); isPlaying = true; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Played.Add(clip); }
    }
}
