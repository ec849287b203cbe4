// Stand-in for UnityEngine's MonoBehaviour (the Unity engine cannot run here): lifecycle state, coroutines, print.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;        // Awake was sent
        internal bool m_Started;       // Start was sent
        internal bool m_EnabledCalled; // OnEnable sent and no OnDisable since
        internal int m_Order;          // creation order, for Update order

        public MonoBehaviour() { }

        public bool useGUILayout { get; set; }

        /// <summary>Runs the routine up to its first yield now; resumes it each frame as its yields ask.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started because the routine is null!");
                return null;
            }
            if (m_GameObject == null || !m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo mi = Lifecycle.FindMethod(GetType(), methodName, value == null ? -1 : 1);
            if (mi == null || !typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = mi.GetParameters().Length == 0 ? null : new object[] { value };
            IEnumerator routine = (IEnumerator)mi.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            Coroutine co = StartCoroutine(routine);
            if (co != null) co.m_MethodName = methodName;
            return co;
        }

        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, routine, null, null); }
        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, null, routine, null); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, null, null, methodName); }
        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        public static void print(object message) { Debug.Log(message); }
    }

    public partial class YieldInstruction { }

    /// <summary>A running coroutine; yield it to wait for its end.</summary>
    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal System.Collections.Generic.List<IEnumerator> m_Stack = new System.Collections.Generic.List<IEnumerator>();
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        internal Coroutines.Wait m_Wait;
        internal float m_Until;
        internal int m_Frame;
        internal bool m_YieldedAtEnd;
        internal Coroutine m_WaitFor;
        internal CustomYieldInstruction m_Custom;

        internal Coroutine() { }
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction
    {
        public WaitForEndOfFrame() { }
    }

    public sealed partial class WaitForFixedUpdate : YieldInstruction
    {
        public WaitForFixedUpdate() { }
    }

    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    /// <summary>Waits in unscaled time (Time.timeScale does not matter).</summary>
    public partial class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntil = -1f;
        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f) m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_WaitUntil - Coroutines.Epsilon;
                if (!wait) m_WaitUntil = -1f;
                return wait;
            }
        }

        internal void StartAt(float now) { m_WaitUntil = now + waitTime; }

        public override void Reset() { m_WaitUntil = -1f; }
    }

    public sealed partial class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed partial class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    /// <summary>An operation that is already done here (loading is synchronous).</summary>
    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; }
        /// <summary>Already done: a handler runs as it is added.</summary>
        public event Action<AsyncOperation> completed
        {
            add { if (value != null) value(this); }
            remove { }
        }
    }
}
