// Stand-in for DOTween's update loop (TweenManager): the engine's frame loop steps every live tween here.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public static partial class DOTweenEngine
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            tweens.Add(t);
        }

        /// <summary>Advances every playing tween: scaled time, or unscaled for SetUpdate(true). Called once per frame by EngineHost.Step.</summary>
        public static void Step(float deltaTime, float unscaledDeltaTime)
        {
            // Tweens created during this step (in callbacks) first move on the next step, as in DOTween.
            Tween[] snapshot = tweens.ToArray();
            foreach (Tween t in snapshot)
            {
                if (!t.active || t.parent != null) continue;
                if (TargetGone(t.target)) { t.Kill(); continue; }
                float dt = t.isIndependentUpdate ? unscaledDeltaTime : deltaTime;
                if (dt <= 0f) continue;   // time scale 0: nothing moves, nothing completes
                try { t.Advance(dt); }
                catch (Exception ex)
                {
                    // DOTween's safe mode: a tween whose target broke (destroyed) is killed quietly.
                    if (TargetGone(t.target)) t.Kill();
                    else { LogException(ex); t.Kill(); }
                }
            }
            tweens.RemoveAll(x => !x.active || x.parent != null);
        }

        /// <summary>Kills every tween without callbacks (EngineHost.Reset).</summary>
        public static void Reset()
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.onKill = null;
                t.Kill();
            }
            tweens.Clear();
        }

        /// <summary>Number of live top-level tweens (for tests).</summary>
        public static int ActiveCount
        {
            get { int n = 0; foreach (Tween t in tweens) if (t.active && t.parent == null) n++; return n; }
        }

        internal static bool TargetGone(object target)
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            if (ReferenceEquals(o, null)) return false;
            if (o == null) return true;
            UnityEngine.Component c = o as UnityEngine.Component;
            if (!ReferenceEquals(c, null))
            {
                try { return c.gameObject == null; }
                catch (Exception) { return true; }
            }
            return false;
        }

        internal static int KillWhere(Func<Tween, bool> match, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null || !match(t)) continue;
                if (complete) t.DoComplete();
                t.Kill();
                n++;
            }
            return n;
        }

        internal static void LogException(Exception ex)
        {
            UnityEngine.Debug.LogException(ex);
        }
    }
}
