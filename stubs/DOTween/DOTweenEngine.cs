// Stand-in for DOTween's update loop (TweenManager): the engine's frame loop steps every live tween here.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public static partial class DOTweenEngine
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>Advances every live tween by scaled time; called once per frame by EngineHost.Step.</summary>
        public static void Step(float deltaTime)
        {
            // Tweens created during this step (in callbacks) first move on the next step, as in DOTween.
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (TargetGone(t.target)) { t.active = false; continue; }
                if (deltaTime <= 0f) continue;   // time scale 0: nothing moves, nothing completes
                try { t.Advance(deltaTime); }
                catch (Exception ex)
                {
                    // DOTween's safe mode: a tween whose target broke (destroyed) is killed quietly.
                    if (!TargetGone(t.target)) UnityEngine.Debug.LogException(ex);
                    t.active = false;
                }
            }
            tweens.RemoveAll(x => !x.active);
        }

        /// <summary>Kills every tween without callbacks (EngineHost.Reset).</summary>
        public static void Reset()
        {
            foreach (Tween t in tweens) t.active = false;
            tweens.Clear();
        }

        static bool TargetGone(object target)
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            if (ReferenceEquals(o, null)) return false;
            if (o == null) return true;
            UnityEngine.Component c = o as UnityEngine.Component;
            try { return !ReferenceEquals(c, null) && c.gameObject == null; }
            catch (Exception) { return true; }
        }
    }
}
