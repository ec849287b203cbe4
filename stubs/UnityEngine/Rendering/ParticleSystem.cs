// Stand-in for UnityEngine's ParticleSystem (the Unity engine cannot run here): no particles, only the play
// state. Play starts a run that lasts main.duration + main.startLifetime seconds of scaled time (unscaled if
// main.useUnscaledTime), after which isPlaying is false unless main.loop. With main.playOnAwake the run starts
// whenever its object becomes active (as Unity's). Stand-in defaults (simpler than Unity's): duration 1 s,
// loop false, startLifetime 0. Derives from MonoBehaviour internally so the frame loop's OnEnable/OnDisable reach it.
using System;

namespace UnityEngine
{
    public partial class ParticleSystem : MonoBehaviour
    {
        // settings (view fields)
        public float duration = 1f;
        public bool loop;
        public float startLifetime;
        public bool playOnAwake = true;
        public bool useUnscaledTime;
        public float simulationSpeed = 1f;
        public bool emissionEnabled = true;
        public int burstCount = 1;

        // run state
        bool m_Playing;
        bool m_Paused;
        float m_StartClock;
        float m_PausedElapsed;

        float Clock { get { return useUnscaledTime ? Time.unscaledTime : Time.time; } }

        float Elapsed
        {
            get
            {
                if (m_Paused) return m_PausedElapsed;
                if (!m_Playing) return 0f;
                return (Clock - m_StartClock) * simulationSpeed;
            }
        }

        float RunLength { get { return Math.Max(0f, duration) + Math.Max(0f, startLifetime); } }

        void OnEnable()
        {
            if (playOnAwake) Play(false);
        }

        void OnDisable()
        {
            m_Playing = false;
            m_Paused = false;
        }

        /// <summary>True from Play until the run has lasted duration + startLifetime (forever when loop), as long as the object is active.</summary>
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused) return false;
                if (gameObject == null || !gameObject.activeInHierarchy) return false;
                if (loop) return true;
                if (Elapsed >= RunLength)
                {
                    m_Playing = false;
                    return false;
                }
                return true;
            }
        }

        public bool isPaused { get { return m_Paused; } }
        public bool isStopped { get { return !isPlaying && !m_Paused; } }
        public bool isEmitting { get { return isPlaying && (loop || Elapsed < duration); } }
        public int particleCount { get { return isPlaying ? Math.Max(0, burstCount) : 0; } }

        /// <summary>Seconds into the current cycle.</summary>
        public float time
        {
            get
            {
                float e = Elapsed;
                if (loop && duration > 0f) e %= duration;
                return Math.Min(e, duration);
            }
            set
            {
                m_StartClock = Clock - value / Math.Max(simulationSpeed, 1E-6f);
                if (m_Paused) m_PausedElapsed = value;
            }
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            if (m_Paused)
            {
                m_Paused = false;
                m_StartClock = Clock - m_PausedElapsed / Math.Max(simulationSpeed, 1E-6f);
            }
            else if (!isPlaying)
            {
                m_StartClock = Clock;
            }
            m_Playing = true;
            if (withChildren) ForChildren(p => p.Play(false));
        }

        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            m_Playing = false;
            m_Paused = false;
            if (withChildren) ForChildren(p => p.Stop(false, stopBehavior));
        }

        public void Pause() { Pause(true); }
        public void Pause(bool withChildren)
        {
            if (isPlaying)
            {
                m_PausedElapsed = Elapsed;
                m_Paused = true;
            }
            if (withChildren) ForChildren(p => p.Pause(false));
        }

        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { }

        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            if (restart) { m_StartClock = Clock; }
            m_StartClock -= t / Math.Max(simulationSpeed, 1E-6f);
            m_Playing = true;
            m_Paused = false;
        }

        public void Emit(int count) { }

        void ForChildren(Action<ParticleSystem> act)
        {
            if (gameObject == null) return;
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
                if (!ReferenceEquals(p, this)) act(p);
        }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>Writes through to its ParticleSystem, as Unity's module structs do.</summary>
        public partial struct MainModule
        {
            readonly ParticleSystem m_Owner;
            internal MainModule(ParticleSystem owner) { m_Owner = owner; }
            public float duration { get { return m_Owner.duration; } set { m_Owner.duration = value; } }
            public bool loop { get { return m_Owner.loop; } set { m_Owner.loop = value; } }
            public bool playOnAwake { get { return m_Owner.playOnAwake; } set { m_Owner.playOnAwake = value; } }
            public bool useUnscaledTime { get { return m_Owner.useUnscaledTime; } set { m_Owner.useUnscaledTime = value; } }
            public float simulationSpeed { get { return m_Owner.simulationSpeed; } set { m_Owner.simulationSpeed = value; } }
            public MinMaxCurve startLifetime { get { return new MinMaxCurve(m_Owner.startLifetime); } set { m_Owner.startLifetime = value.constant; } }
            public MinMaxGradient startColor { get; set; }
        }

        public partial struct EmissionModule
        {
            readonly ParticleSystem m_Owner;
            internal EmissionModule(ParticleSystem owner) { m_Owner = owner; }
            public bool enabled { get { return m_Owner.emissionEnabled; } set { m_Owner.emissionEnabled = value; } }
            /// <summary>Number of burst entries (data only).</summary>
            public int burstCount { get { return m_Owner.burstCount; } set { m_Owner.burstCount = value; } }
        }

        public partial struct MinMaxCurve
        {
            public float constant;
            public float constantMin;
            public float constantMax;
            public MinMaxCurve(float constant) { this.constant = constant; constantMin = constant; constantMax = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public partial struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
}
