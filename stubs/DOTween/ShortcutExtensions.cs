// Stand-in for DOTween's ShortcutExtensions: the DOxxx tween shortcuts on Transform and DOKill on components.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        static float[] V3(Vector3 v) { return new float[] { v.x, v.y, v.z }; }
        static Vector3 ToV3(float[] f) { return new Vector3(f[0], f[1], f[2]); }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Tweener t = DOTween.Make(target, () => V3(target.position), v => target.position = ToV3(v), V3(endValue), duration);
            t.snapping = snapping;
            return t;
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Tweener t = DOTween.Make(target, () => V3(target.localPosition), v => target.localPosition = ToV3(v), V3(endValue), duration);
            t.snapping = snapping;
            return t;
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            Tweener t = DOTween.Make(target, () => new float[] { target.localPosition.x },
                v => { Vector3 p = target.localPosition; p.x = v[0]; target.localPosition = p; }, new float[] { endValue }, duration);
            t.snapping = snapping;
            return t;
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            Tweener t = DOTween.Make(target, () => new float[] { target.localPosition.y },
                v => { Vector3 p = target.localPosition; p.y = v[0]; target.localPosition = p; }, new float[] { endValue }, duration);
            t.snapping = snapping;
            return t;
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            Tweener t = DOTween.Make(target, () => new float[] { target.localPosition.z },
                v => { Vector3 p = target.localPosition; p.z = v[0]; target.localPosition = p; }, new float[] { endValue }, duration);
            t.snapping = snapping;
            return t;
        }

        /// <summary>Fast: each euler axis takes the shortest way (end taken modulo 360); FastBeyond360: the full difference.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Tweener t = DOTween.Make(target, () => V3(target.localEulerAngles), v => target.localEulerAngles = ToV3(v), V3(endValue), duration);
            t.isRotation = true;
            t.rotateMode = mode;
            return t;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, () => V3(target.localScale), v => target.localScale = ToV3(v), V3(endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return DOTween.Make(target, () => new float[] { target.localScale.x },
                v => { Vector3 s = target.localScale; s.x = v[0]; target.localScale = s; }, new float[] { endValue }, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.Make(target, () => new float[] { target.localScale.y },
                v => { Vector3 s = target.localScale; s.y = v[0]; target.localScale = s; }, new float[] { endValue }, duration);
        }

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
        {
            return DOTween.Make(target, () => new float[] { target.localScale.z },
                v => { Vector3 s = target.localScale; s.z = v[0]; target.localScale = s; }, new float[] { endValue }, duration);
        }

        /// <summary>
        /// Hops numJumps times (each up by jumpPower, OutQuad up and back down) while x and z go
        /// linearly and y eases (OutQuad) to endValue. A Sequence whose own ease defaults to OutQuad.
        /// </summary>
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            if (numJumps < 1) numJumps = 1;
            Vector3 start = Vector3.zero;
            Tweener inner = new Tweener();
            inner.target = target;
            inner.duration = duration < 0 ? 0 : duration;
            inner.easeType = Ease.Linear;
            inner.customStartup = () => start = target.localPosition;
            inner.customApply = e =>
            {
                float x = start.x + (endValue.x - start.x) * e;
                float z = start.z + (endValue.z - start.z) * e;
                float y = start.y + (endValue.y - start.y) * EaseManager.Evaluate(Ease.OutQuad, e);
                if (e < 1f)
                {
                    float seg = e * numJumps * 2f;
                    int k = (int)seg;
                    float local = seg - k;
                    float h = (k % 2 == 0) ? EaseManager.Evaluate(Ease.OutQuad, local) : EaseManager.Evaluate(Ease.OutQuad, 1f - local);
                    y += jumpPower * h;
                }
                if (snapping) { x = Mathf.Round(x); y = Mathf.Round(y); z = Mathf.Round(z); }
                target.localPosition = new Vector3(x, y, z);
            };
            Sequence s = DOTween.Sequence();
            s.Append(inner);
            s.target = target;
            s.easeType = DOTween.defaultEaseType;
            return s;
        }

        /// <summary>Kills the tweens whose target (or id) is this component (complete: jump them to their end, firing OnComplete).</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
