// Stand-in for DOTween's Tween base class (DG.Tweening.Tween): timing, loops, ease and OnComplete of one tween.
using System;

namespace DG.Tweening
{
    public abstract partial class Tween
    {
        // Accumulated times are compared with this tolerance so float frame steps that should sum
        // to the duration (3 x 1/30 = 0.1) end the tween on that frame.
        const double Eps = 1e-5;

        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;                 // -1: forever
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;  // DOTween's default ease
        internal TweenCallback onComplete;
        internal Action startup;                // captures start values when the tween first plays
        internal Action<float> apply;           // writes the value for eased progress 0..1

        internal bool active = true;            // false once killed
        internal bool startupDone;
        bool delayComplete;
        double elapsedDelay;
        double fullPosition;                    // time played, loops included, delay excluded

        internal void Advance(float dt)
        {
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay - Eps) return;
                delayComplete = true;
                Goto(fullPosition + Math.Max(0, elapsedDelay - delay));
                return;
            }
            Goto(fullPosition + dt);
        }

        // Renders the tween at time `to` (loops included); at the end fires OnComplete and dies.
        void Goto(double to)
        {
            if (!startupDone) { startupDone = true; startup(); }
            double full = loops < 0 ? double.PositiveInfinity : (double)duration * loops;
            bool completing = to >= full - Eps;
            fullPosition = completing ? full : to;
            int loop = completing ? Math.Max(loops - 1, 0) : duration <= 0 ? 0 : (int)Math.Floor((to + Eps) / duration);
            double pos = completing ? duration : Math.Max(0, to - (double)loop * duration);
            if (loopType == LoopType.Yoyo && loop % 2 == 1) pos = duration - pos;
            apply(duration > 0 ? EaseManager.Evaluate(easeType, (float)(pos / duration)) : 1f);
            if (!completing || !active) return;
            active = false;
            if (onComplete == null) return;
            try { onComplete(); }
            catch (Exception ex) { UnityEngine.Debug.LogException(ex); }
        }

        // Jumps to the end (firing OnComplete) unless it loops forever.
        internal void DoComplete()
        {
            if (!active || loops < 0) return;
            delayComplete = true;
            Goto(double.MaxValue);
        }
    }
}
