// Stand-in for Unity's coroutine scheduler (the Unity engine cannot run here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Runs coroutines: null and unknown yields wait a frame; WaitForSeconds (scaled),
    /// WaitForSecondsRealtime, WaitForEndOfFrame, a Coroutine (its end), a nested IEnumerator,
    /// CustomYieldInstruction (keepWaiting).</summary>
    internal static class Coroutines
    {
        internal const float Epsilon = 1e-4f;

        internal enum Wait { NextFrame, Scaled, Unscaled, EndOfFrame, Other, Custom }

        static readonly List<Coroutine> s_All = new List<Coroutine>();
        internal static bool s_InEndOfFrame;

        internal static void Reset()
        {
            s_All.Clear();
            s_InEndOfFrame = false;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Routine = routine;
            co.m_MethodName = methodName;
            co.m_Stack.Add(routine);
            s_All.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Resumes the routine until its next yield (or its end).</summary>
        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0)
                {
                    Finish(co);
                    ResumeWaiters(co);
                    return;
                }
                IEnumerator top = co.m_Stack[co.m_Stack.Count - 1];
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return; // stopped from inside
                if (!more)
                {
                    co.m_Stack.RemoveAt(co.m_Stack.Count - 1);
                    continue;
                }
                object y = top.Current;
                co.m_Frame = Time.frameCount;
                co.m_YieldedAtEnd = s_InEndOfFrame;
                co.m_WaitFor = null;
                co.m_Custom = null;
                if (y == null)
                {
                    co.m_Wait = Wait.NextFrame;
                }
                else if (y is WaitForSeconds)
                {
                    co.m_Wait = Wait.Scaled;
                    co.m_Until = Time.time + ((WaitForSeconds)y).m_Seconds;
                }
                else if (y is WaitForSecondsRealtime)
                {
                    co.m_Wait = Wait.Unscaled;
                    co.m_Until = Time.unscaledTime + ((WaitForSecondsRealtime)y).waitTime;
                }
                else if (y is WaitForEndOfFrame)
                {
                    co.m_Wait = Wait.EndOfFrame;
                }
                else if (y is Coroutine)
                {
                    co.m_Wait = Wait.Other;
                    co.m_WaitFor = (Coroutine)y;
                }
                else if (y is CustomYieldInstruction)
                {
                    co.m_Wait = Wait.Custom;
                    co.m_Custom = (CustomYieldInstruction)y;
                }
                else if (y is IEnumerator)
                {
                    // a nested routine runs at once, as StartCoroutine would
                    co.m_Stack.Add((IEnumerator)y);
                    continue;
                }
                else
                {
                    co.m_Wait = Wait.NextFrame;
                }
                return;
            }
        }

        /// <summary>Coroutines that yielded co go on at once when it ends.</summary>
        static void ResumeWaiters(Coroutine co)
        {
            foreach (Coroutine w in s_All.ToArray())
            {
                if (w.m_Done || w.m_Wait != Wait.Other || w.m_WaitFor != co) continue;
                MonoBehaviour owner = w.m_Owner;
                if (owner == null || owner.m_GameObject == null || !owner.m_GameObject.IsLive) continue;
                Advance(w);
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            s_All.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.m_Wait)
            {
                case Wait.EndOfFrame:
                    return endOfFrame && (Time.frameCount > co.m_Frame || !co.m_YieldedAtEnd);
                case Wait.NextFrame:
                    return !endOfFrame && Time.frameCount > co.m_Frame;
                case Wait.Scaled:
                    return !endOfFrame && Time.frameCount > co.m_Frame && Time.time >= co.m_Until - Epsilon;
                case Wait.Unscaled:
                    return !endOfFrame && Time.frameCount > co.m_Frame && Time.unscaledTime >= co.m_Until - Epsilon;
                case Wait.Other:
                    return !endOfFrame && Time.frameCount > co.m_Frame && (co.m_WaitFor == null || co.m_WaitFor.m_Done);
                case Wait.Custom:
                    if (endOfFrame || Time.frameCount <= co.m_Frame) return false;
                    try
                    {
                        return !co.m_Custom.keepWaiting;
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                        Finish(co);
                        return false;
                    }
            }
            return false;
        }

        /// <summary>One pass over the coroutines started before this pass.</summary>
        internal static void Resume(bool endOfFrame)
        {
            s_InEndOfFrame = endOfFrame;
            try
            {
                foreach (Coroutine co in s_All.ToArray())
                {
                    if (co.m_Done) continue;
                    MonoBehaviour owner = co.m_Owner;
                    if (owner == null || owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.IsLive)
                    {
                        Finish(co);
                        continue;
                    }
                    if (Ready(co, endOfFrame)) Advance(co);
                }
            }
            finally
            {
                s_InEndOfFrame = false;
            }
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine, IEnumerator enumerator, string methodName)
        {
            foreach (Coroutine co in s_All.ToArray())
            {
                if (co.m_Owner != owner) continue;
                if ((routine != null && co == routine)
                    || (enumerator != null && co.m_Routine == enumerator)
                    || (methodName != null && co.m_MethodName == methodName))
                {
                    Finish(co);
                }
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
