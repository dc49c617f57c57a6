// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip; nothing is heard, a source plays for its clip's length (in real time, as sound ignores timeScale).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
        /// <summary>Seconds; one second unless the host sets it.</summary>
        public float length { get; set; } = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool ignoreListenerVolume;
        public bool playOnAwake = true;
        [NonCloned] bool playing;
        [NonCloned] float playEnd, oneShotEnd = float.NegativeInfinity;

        static float Now { get { return Time.realtimeSinceStartup; } }
        static float Length(AudioClip c) { return c != null ? c.length : 0f; }

        /// <summary>True while the clip plays (a loop until stopped) or a one-shot is still sounding.</summary>
        public bool isPlaying
        {
            get
            {
                if (!enabledField || gameObject == null || !gameObject.activeInHierarchy) return false;
                return (playing && (loop && clip != null || Now < playEnd)) || Now < oneShotEnd;
            }
        }
        public void Play()
        {
            if (!enabledField || !gameObject.activeInHierarchy) return;
            playing = true; playEnd = Now + Length(clip);
        }
        public void Stop() { playing = false; oneShotEnd = float.NegativeInfinity; }
        public void PlayOneShot(AudioClip clip)
        {
            if (!enabledField || !gameObject.activeInHierarchy) return;
            oneShotEnd = System.Math.Max(oneShotEnd, Now + Length(clip));
        }

        // Enabling plays the clip when playOnAwake is set; disabling or deactivating stops the sound.
        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { Stop(); }
        internal override void OnDeactivated() { Stop(); }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }
}
