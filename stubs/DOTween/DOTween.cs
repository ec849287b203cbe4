// Stand-in for DOTween's static DOTween class (DG.Tweening.DOTween).
using System;

namespace DG.Tweening
{
    public partial class DOTween
    {
        /// <summary>Kills the tweens of this target (complete: jump them to their end first, firing OnComplete).</summary>
        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in DOTweenEngine.tweens.ToArray())
            {
                if (!t.active || !ReferenceEquals(t.target, target)) continue;
                if (complete) t.DoComplete();
                t.active = false;
                n++;
            }
            return n;
        }

        // A tween of a value held as floats (1 for float, 3 for Vector3, 4 for Color); shortRotation: each
        // euler angle takes the shortest way (RotateMode.Fast).
        internal static Tweener Make(object target, Func<float[]> getter, Action<float[]> setter, float[] end, float duration, bool shortRotation = false)
        {
            float[] start = null, change = null;
            Tweener t = new Tweener { target = target, duration = Math.Max(0f, duration) };
            t.startup = () =>
            {
                start = getter();
                change = new float[start.Length];
                for (int i = 0; i < start.Length; i++)
                {
                    float ev = shortRotation && end[i] > 360f ? end[i] % 360f : end[i];
                    float c = ev - start[i], abs = Math.Abs(c);
                    change[i] = shortRotation && abs > 180f ? (c > 0 ? abs - 360f : 360f - abs) : c;
                }
            };
            t.apply = e =>
            {
                float[] v = new float[start.Length];
                for (int i = 0; i < v.Length; i++) v[i] = start[i] + change[i] * e;
                setter(v);
            };
            DOTweenEngine.tweens.Add(t);
            return t;
        }
    }
}
