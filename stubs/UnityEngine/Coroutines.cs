// Stand-in for Unity's coroutine scheduler (the Unity engine cannot run here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Runs coroutines: null (and any other yield) waits a frame; WaitForSeconds waits scaled time, WaitForSecondsRealtime real time.</summary>
    internal static class Coroutines
    {
        internal const float Epsilon = 1e-4f;

        static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static void Reset()
        {
            s_All.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_All.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Resumes the routine until its next yield (or its end).</summary>
        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.m_Routine.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); more = false; }
            if (!more) Finish(co);
            if (co.m_Done) return;   // ended, or stopped from inside
            object y = co.m_Routine.Current;
            co.m_Frame = Time.frameCount;
            co.m_Realtime = y is WaitForSecondsRealtime;
            co.m_Until = y is WaitForSeconds s ? Time.time + s.m_Seconds : y is WaitForSecondsRealtime r ? Time.unscaledTime + r.m_Seconds : 0f;
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_All.Remove(co);
        }

        /// <summary>One pass over the coroutines started before this pass.</summary>
        internal static void Resume()
        {
            foreach (Coroutine co in s_All.ToArray())
            {
                if (co.m_Done) continue;
                MonoBehaviour owner = co.m_Owner;
                if (owner.m_Destroyed || !owner.m_GameObject.IsLive) Finish(co);
                else if (Time.frameCount > co.m_Frame && (co.m_Realtime ? Time.unscaledTime : Time.time) >= co.m_Until - Epsilon) Advance(co);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_All.ToArray())
            {
                if (co.m_Owner == owner) Finish(co);
            }
        }
    }
}
