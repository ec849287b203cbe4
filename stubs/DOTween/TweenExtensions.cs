// Stand-in for DOTween's TweenExtensions: control of a tween (Play, Pause, Kill, Complete, Restart...).
namespace DG.Tweening
{
    public static partial class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete) t.DoComplete();
            t.Kill();
        }

        public static void Complete(this Tween t)
        {
            if (t == null || !t.active) return;
            t.DoComplete();
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.isPlaying) { t.isPlaying = true; t.Fire(t.onPlay); }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.isPlaying) { t.isPlaying = false; t.Fire(t.onPause); }
            return t;
        }

        /// <summary>Back to the start (delay included) and plays again.</summary>
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active) return;
            t.isComplete = false;
            t.completedLoops = 0;
            if (t.startupDone) t.Goto(0);
            t.isComplete = false;
            t.completedLoops = 0;
            t.fullPosition = 0;
            t.delayComplete = !includeDelay || t.delay <= 0;
            t.elapsedDelay = 0;
            t.isPlaying = true;
        }

        /// <summary>Back to the start and paused.</summary>
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active) return;
            if (t.startupDone) t.Goto(0);
            t.isComplete = false;
            t.completedLoops = 0;
            t.fullPosition = 0;
            t.delayComplete = !includeDelay || t.delay <= 0;
            t.elapsedDelay = 0;
            t.isPlaying = false;
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.isPlaying && !t.isComplete;
        }

        public static bool IsComplete(this Tween t)
        {
            return t != null && t.isComplete;
        }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0;
            if (!includeLoops) return t.duration;
            return t.loops < 0 ? float.PositiveInfinity : t.duration * t.loops;
        }

        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0;
            if (includeLoops || t.duration <= 0) return (float)t.fullPosition;
            double p = t.fullPosition % t.duration;
            if (t.isComplete) p = t.duration;
            return (float)p;
        }
    }
}
