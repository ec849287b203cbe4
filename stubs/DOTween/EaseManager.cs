// Stand-in for DOTween's easing functions (standard Penner curves), written from their formulas.
using System;

namespace DG.Tweening
{
    internal static partial class EaseManager
    {
        // t in [0,1] -> eased progress (0 at 0, 1 at 1; Back overshoots in between).
        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            const float C1 = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
                case Ease.OutBack: return 1f + (C1 + 1f) * (t - 1f) * (t - 1f) * (t - 1f) + C1 * (t - 1f) * (t - 1f);
                default: return 1f - (1f - t) * (1f - t); // OutQuad
            }
        }
    }
}
