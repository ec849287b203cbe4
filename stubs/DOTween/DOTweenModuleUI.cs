// Stand-in for DOTween's UI module (DOTweenModuleUI): DOColor on Image/Text, DOFade on CanvasGroup.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static partial class DOTweenModuleUI
    {
        static float[] C4(Color c) { return new float[] { c.r, c.g, c.b, c.a }; }
        static Color ToC(float[] f) { return new Color(f[0], f[1], f[2], f[3]); }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.Make(target, () => C4(target.color), v => target.color = ToC(v), C4(endValue), duration);
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return DOTween.Make(target, () => C4(target.color), v => target.color = ToC(v), C4(endValue), duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Make(target, () => new float[] { target.alpha }, v => target.alpha = v[0], new float[] { endValue }, duration);
        }
    }
}
