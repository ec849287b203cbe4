// Stand-in for DOTween's Tween base class (DG.Tweening.Tween): timing, loops, ease and callbacks of one tween.
using System;

namespace DG.Tweening
{
    public abstract partial class Tween
    {
        // Accumulated times are compared with this tolerance so float frame steps that should sum
        // to the duration (3 x 1/30 = 0.1) end the tween on that frame.
        internal const double Eps = 1e-5;

        internal object target;
        internal object id;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal bool isRelative;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;

        internal TweenCallback onStart, onUpdate, onComplete, onKill, onStepComplete, onPlay, onPause;

        internal bool active = true;      // false once killed
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool startupDone;
        internal bool delayComplete;
        internal double elapsedDelay;
        internal double fullPosition;     // time played, loops included, delay excluded
        internal int completedLoops;
        internal Sequence parent;         // set when nested in a Sequence (then the Sequence drives it)

        internal Tween() { }

        internal double FullDuration
        {
            get { return loops < 0 ? double.PositiveInfinity : (double)duration * loops; }
        }

        // Captures start values; called once, when the tween first plays (after its delay).
        internal virtual void Startup() { }

        // Writes the value for eased progress e (0..1) of the current loop; incr = loops to add (Incremental).
        internal abstract void Apply(float e, int incr, double loopPosition);

        // One frame of a top-level tween.
        internal void Advance(float dt)
        {
            if (!active || !isPlaying || isComplete) return;
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay - Eps) return;
                double rest = elapsedDelay - delay;
                delayComplete = true;
                Goto(fullPosition + (rest > 0 ? rest : 0));
                return;
            }
            Goto(fullPosition + dt);
        }

        // Renders the tween at time `to` (loops included) and fires the callbacks this crosses.
        internal void Goto(double to)
        {
            if (!active) return;
            if (!startupDone)
            {
                startupDone = true;
                Startup();
                Fire(onStart);
                if (!active) return;
            }
            int effLoops = (loops < 0 && parent != null) ? 1 : loops;
            double full = effLoops < 0 ? double.PositiveInfinity : (double)duration * effLoops;
            bool completing = effLoops >= 0 && to >= full - Eps;
            if (to < 0) to = 0;
            if (completing) to = full;
            fullPosition = to;

            int loopIdx;
            double pos;
            if (completing)
            {
                loopIdx = Math.Max(effLoops - 1, 0);
                pos = duration;
            }
            else if (duration <= 0)
            {
                loopIdx = 0;
                pos = 0;
            }
            else
            {
                loopIdx = (int)Math.Floor((to + Eps) / duration);
                pos = to - (double)loopIdx * duration;
                if (pos < 0) pos = 0;
            }
            bool backwards = loopType == LoopType.Yoyo && (loopIdx % 2 == 1);
            double p = backwards ? duration - pos : pos;
            float e = duration > 0 ? EaseManager.Evaluate(easeType, (float)(p / duration)) : 1f;
            int incr = loopType == LoopType.Incremental ? loopIdx : 0;
            Apply(e, incr, p);
            if (!active) return;
            Fire(onUpdate);

            int nowCompleted = completing ? effLoops : loopIdx;
            while (completedLoops < nowCompleted && active)
            {
                completedLoops++;
                Fire(onStepComplete);
            }
            if (completing && !isComplete && active)
            {
                isComplete = true;
                Fire(onComplete);
                if (autoKill && parent == null) Kill();
            }
        }

        // Sends a nested tween back so it can play again (a looping Sequence restarting).
        internal void ResetForReplay()
        {
            isComplete = false;
            completedLoops = 0;
            fullPosition = 0;
        }

        internal void Kill()
        {
            if (!active) return;
            active = false;
            isPlaying = false;
            OnKilled();
            Fire(onKill);
        }

        internal virtual void OnKilled() { }

        // Jumps to the end (firing OnComplete) unless it loops forever; then kills it if autoKill.
        internal void DoComplete()
        {
            if (!active || isComplete) return;
            if (loops < 0) return;
            delayComplete = true;
            Goto(FullDuration);
        }

        internal void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception ex) { DOTweenEngine.LogException(ex); }
        }
    }
}
