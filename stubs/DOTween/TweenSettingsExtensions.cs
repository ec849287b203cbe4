// Stand-in for DOTween's TweenSettingsExtensions: SetEase, SetDelay, SetLoops, OnComplete.
namespace DG.Tweening
{
    public static partial class TweenSettingsExtensions
    {
        /// <summary>
        /// A null tween throws here, while DOTween's setters return it untouched; the same holds
        /// for SetDelay, SetLoops and OnComplete.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.startupDone) t.delay = delay < 0 ? 0 : delay;
            return t;
        }

        /// <summary>loops -1: forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : (loops < 0 ? -1 : loops);
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
