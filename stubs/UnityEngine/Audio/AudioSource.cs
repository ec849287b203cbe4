// Stand-in for UnityEngine's AudioSource, AudioClip and AudioListener (the Unity engine cannot run here):
// no sound. Play prints one line "AudioSource.Play: <clip name>"; isPlaying turns false after the clip's
// length of real (unscaled) time, as audio ignores Time.timeScale, unless loop. With playOnAwake the source
// plays whenever its object becomes active (as Unity's). AudioSource derives from MonoBehaviour internally so
// the frame loop's OnEnable/OnDisable reach it.
using System;

namespace UnityEngine
{
    public partial class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool mute;
        public float pitch = 1f;
        public bool playOnAwake = true;
        public float spatialBlend;
        public int priority = 128;
        public bool ignoreListenerPause;

        bool m_Playing;
        bool m_Paused;
        float m_StartClock;
        float m_PausedAt;

        static float Clock { get { return Time.unscaledTime; } }

        float ClipLength { get { return clip != null ? clip.length : 0f; } }

        float Elapsed
        {
            get
            {
                if (m_Paused) return m_PausedAt;
                if (!m_Playing) return 0f;
                return (Clock - m_StartClock) * Math.Abs(pitch);
            }
        }

        void OnEnable()
        {
            if (playOnAwake && clip != null) Play();
        }

        void OnDisable()
        {
            m_Playing = false;
            m_Paused = false;
        }

        /// <summary>Playing (not paused), its object active, and within the clip's length unless loop.</summary>
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused) return false;
                if (gameObject == null || !gameObject.activeInHierarchy) return false;
                if (clip == null) { m_Playing = false; return false; }
                if (loop) return true;
                if (Elapsed >= ClipLength) { m_Playing = false; return false; }
                return true;
            }
        }

        /// <summary>Seconds into the clip.</summary>
        public float time
        {
            get
            {
                float len = ClipLength;
                float e = Elapsed;
                if (loop && len > 0f) e %= len;
                return Math.Min(e, len);
            }
            set
            {
                m_StartClock = Clock - value / Math.Max(Math.Abs(pitch), 1E-6f);
                if (m_Paused) m_PausedAt = value;
            }
        }

        /// <summary>Starts the clip from the beginning and prints "AudioSource.Play: &lt;clip name&gt;".</summary>
        public void Play()
        {
            Console.Out.WriteLine("AudioSource.Play: " + (clip != null ? clip.name : "(no clip)"));
            m_Playing = clip != null;
            m_Paused = false;
            m_StartClock = Clock;
        }

        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            m_PausedAt = Elapsed;
            m_Paused = true;
        }

        public void UnPause()
        {
            if (!m_Paused) return;
            m_Paused = false;
            m_StartClock = Clock - m_PausedAt / Math.Max(Math.Abs(pitch), 1E-6f);
        }

        /// <summary>Prints "AudioSource.PlayOneShot: &lt;clip name&gt;"; does not change isPlaying (a one-shot is not the source's clip).</summary>
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.Out.WriteLine("AudioSource.PlayOneShot: " + (clip != null ? clip.name : "(no clip)"));
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Console.Out.WriteLine("AudioSource.PlayClipAtPoint: " + (clip != null ? clip.name : "(no clip)"));
        }
    }

    /// <summary>Stand-in for UnityEngine's AudioClip: a named placeholder; length is settable (default 1 s).</summary>
    public partial class AudioClip : Object
    {
        [SerializeField] float m_Length = 1f;

        public AudioClip() { name = string.Empty; }

        public float length { get { return m_Length; } set { m_Length = value; } }
        public int channels { get { return 2; } }
        public int frequency { get { return 44100; } }
        public int samples { get { return (int)(m_Length * 44100); } }
        public bool LoadAudioData() { return true; }
    }

    /// <summary>Stand-in for UnityEngine's AudioListener: data only (pause and volume are kept).</summary>
    public partial class AudioListener : Behaviour
    {
        public static bool pause;
        public static float volume = 1f;
    }
}
