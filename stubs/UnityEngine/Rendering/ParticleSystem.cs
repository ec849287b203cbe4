// Stand-in for UnityEngine's ParticleSystem (the Unity engine cannot run here): no particles, only the play
// state. It plays whenever its object becomes active (playOnAwake) for `duration` seconds of scaled time
// (view fields: duration, default 1; loop, default false: then it plays on). Derives from MonoBehaviour
// internally so the frame loop's OnEnable/OnDisable reach it.
namespace UnityEngine
{
    public partial class ParticleSystem : MonoBehaviour
    {
        public float duration = 1f;
        public bool loop;
        int m_BurstCount = 1;
        bool m_Playing;
        float m_Start;

        void OnEnable()
        {
            m_Playing = true;
            m_Start = Time.time;
        }

        void OnDisable()
        {
            m_Playing = false;
        }

        public bool isPlaying
        {
            get { return m_Playing && (loop || Time.time - m_Start < duration); }
        }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>Writes through to its ParticleSystem, as Unity's module structs do (data only).</summary>
        public partial struct EmissionModule
        {
            readonly ParticleSystem m_Owner;
            internal EmissionModule(ParticleSystem owner) { m_Owner = owner; }
            public int burstCount { get { return m_Owner.m_BurstCount; } set { m_Owner.m_BurstCount = value; } }
        }
    }
}
