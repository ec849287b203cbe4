// Stand-in for DOTween's Sequence (DG.Tweening.Sequence): a timeline of nested tweens and callbacks.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed partial class Sequence : Tween
    {
        internal sealed partial class Item
        {
            public double at;
            public Tween tween;            // null for a callback
            public TweenCallback callback;
        }

        internal readonly List<Item> items = new List<Item>();
        internal double lastAppendAt;      // start of the last appended tween (for Join)
        internal double lastTime = -1;     // timeline time rendered last frame

        internal Sequence()
        {
            easeType = Ease.Linear;        // DOTween's Sequences default to Linear
        }

        internal void Nest(Tween t, double at)
        {
            if (t == null || !t.active || t.parent != null) return;
            t.parent = this;
            t.delayComplete = true;
            at += t.delay;
            items.Add(new Item { at = at, tween = t });
            double end = at + (t.loops < 0 ? t.duration : t.FullDuration);
            if (end > duration) duration = (float)end;
        }

        internal void NestCallback(TweenCallback cb, double at)
        {
            items.Add(new Item { at = at, callback = cb });
            if (at > duration) duration = (float)at;
        }

        internal override void Apply(float e, int incr, double loopPosition)
        {
            double t = e * (double)duration;
            double prev = lastTime;
            // A new loop of a Restart sequence starts the nested tweens again.
            if (prev > t && loopType == LoopType.Restart)
            {
                foreach (Item it in items) if (it.tween != null) it.tween.ResetForReplay();
                prev = -1;
            }
            lastTime = t;
            foreach (Item it in items.ToArray())
            {
                if (!active) return;
                if (it.tween != null)
                {
                    Tween c = it.tween;
                    double ct = t - it.at;
                    if (ct < 0)
                    {
                        if (c.startupDone && prev > it.at) c.Goto(0);   // going back (Yoyo)
                        continue;
                    }
                    double cfull = c.loops < 0 ? c.duration : c.FullDuration;
                    if (ct > cfull) ct = cfull;
                    if (ct < cfull && c.isComplete) c.ResetForReplay();
                    if (c.isComplete) continue;
                    c.Goto(ct);
                }
                else
                {
                    bool crossed = (prev < it.at && it.at <= t) || (t <= it.at && it.at < prev);
                    if (crossed) Fire(it.callback);
                }
            }
        }

        internal override void OnKilled()
        {
            foreach (Item it in items) if (it.tween != null) it.tween.Kill();
        }
    }
}
