// Stand-in for DOTween's static DOTween class (DG.Tweening.DOTween).
namespace DG.Tweening
{
    public partial class DOTween
    {
        /// <summary>Ease of new Tweeners that get no SetEase (DOTween's default, OutQuad).</summary>
        public static Ease defaultEaseType = Ease.OutQuad;

        /// <summary>Kills the tweens whose target or id is targetOrId (complete: jump them to their end first, firing OnComplete).</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            return DOTweenEngine.KillWhere(t => ReferenceEquals(t.target, targetOrId) || (t.id != null && (ReferenceEquals(t.id, targetOrId) || (!(t.id is UnityEngine.Object) && t.id.Equals(targetOrId)))), complete);
        }

        public static int KillAll(bool complete = false)
        {
            return DOTweenEngine.KillWhere(t => true, complete);
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            DOTweenEngine.Add(s);
            return s;
        }

        internal static Tweener Make(object target, System.Func<float[]> getter, System.Action<float[]> setter, float[] endValue, float duration)
        {
            Tweener t = new Tweener();
            t.target = target;
            t.getter = getter;
            t.setter = setter;
            t.endValue = endValue;
            t.duration = duration < 0 ? 0 : duration;
            t.easeType = defaultEaseType;
            DOTweenEngine.Add(t);
            return t;
        }
    }
}
