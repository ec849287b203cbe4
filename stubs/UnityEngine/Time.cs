// Stand-in for UnityEngine's Time (the Unity engine cannot run here): advanced by EngineHost.Step with the host's fixed delta.
namespace UnityEngine
{
    public static partial class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        /// <summary>Scales deltaTime, time, WaitForSeconds and (through the DOTween stand-in) tweens.</summary>
        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
            frameCount = 0;
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
        }
    }
}
