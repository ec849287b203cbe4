// Stand-in for UnityEngine's MonoBehaviour (the Unity engine cannot run here): lifecycle state, coroutines.
using System.Collections;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;        // Awake was sent
        internal bool m_Started;       // Start was sent
        internal bool m_EnabledCalled; // OnEnable sent and no OnDisable since

        /// <summary>Runs the routine up to its first yield now; resumes it each frame as its yields ask.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (m_GameObject.IsLive) return Coroutines.Start(this, routine);
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return null;
        }
    }

    public partial class YieldInstruction { }

    /// <summary>A running coroutine.</summary>
    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal bool m_Realtime;
        internal float m_Until;
        internal int m_Frame;
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>Waits in unscaled time (Time.timeScale does not matter).</summary>
    public sealed partial class WaitForSecondsRealtime : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSecondsRealtime(float time) { m_Seconds = time; }
    }

    /// <summary>An operation that is already done here (loading is synchronous).</summary>
    public partial class AsyncOperation : YieldInstruction { }
}
