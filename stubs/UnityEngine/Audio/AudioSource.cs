// Stand-in for UnityEngine's AudioSource and AudioClip (the Unity engine cannot run here): no sound. Play
// prints one line "AudioSource.Play: <clip name>"; isPlaying turns false after the clip's length (1 s) of real
// (unscaled) time, as audio ignores Time.timeScale, unless loop. With playOnAwake the source plays whenever its
// object becomes active (as Unity's). AudioSource derives from MonoBehaviour internally so the frame loop's
// OnEnable/OnDisable reach it.
using System;

namespace UnityEngine
{
    public partial class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool playOnAwake = true;

        bool m_Playing;
        float m_Start;

        void OnEnable()
        {
            if (playOnAwake && clip != null) Play();
        }

        void OnDisable()
        {
            m_Playing = false;
        }

        public bool isPlaying
        {
            get { return m_Playing && (loop || Time.unscaledTime - m_Start < AudioClip.Length); }
        }

        /// <summary>Starts the clip from the beginning and prints "AudioSource.Play: &lt;clip name&gt;".</summary>
        public void Play()
        {
            Console.Out.WriteLine("AudioSource.Play: " + (clip != null ? clip.name : "(no clip)"));
            m_Playing = clip != null;
            m_Start = Time.unscaledTime;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }

    /// <summary>Stand-in for UnityEngine's AudioClip: a named placeholder, 1 s long.</summary>
    public partial class AudioClip : Object
    {
        internal const float Length = 1f;
    }
}
