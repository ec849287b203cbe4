// Stand-in for DOTween's ShortcutExtensions: the DOxxx tween shortcuts on Transform and DOKill on components.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        static float[] V3(Vector3 v) { return new float[] { v.x, v.y, v.z }; }
        static Vector3 ToV3(float[] f) { return new Vector3(f[0], f[1], f[2]); }

        // A tween of one axis (0 x, 1 y, 2 z) of a Vector3 property.
        static Tweener Axis(Transform target, Func<Vector3> get, Action<Vector3> set, int axis, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, () => new float[] { get()[axis] },
                v => { Vector3 p = get(); p[axis] = snapping ? (float)Math.Round(v[0]) : v[0]; set(p); }, new float[] { endValue }, duration);
        }

        /// <summary>
        /// DOMove, DOLocalMove, DOLocalMoveX, DOLocalMoveZ and DOLocalJump take no snapping flag in
        /// this stub, while DOTween gives each an optional one; here only DOLocalMoveY accepts it.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, () => V3(target.position), v => target.position = ToV3(v), V3(endValue), duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, () => V3(target.localPosition), v => target.localPosition = ToV3(v), V3(endValue), duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localPosition, p => target.localPosition = p, 0, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition, p => target.localPosition = p, 1, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localPosition, p => target.localPosition = p, 2, endValue, duration);
        }

        /// <summary>Fast: each euler axis takes the shortest way (end taken modulo 360); FastBeyond360: the full difference.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Make(target, () => V3(target.localEulerAngles), v => target.localEulerAngles = ToV3(v), V3(endValue), duration, mode == RotateMode.Fast);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, () => V3(target.localScale), v => target.localScale = ToV3(v), V3(endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localScale, s => target.localScale = s, 0, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localScale, s => target.localScale = s, 1, endValue, duration);
        }

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localScale, s => target.localScale = s, 2, endValue, duration);
        }

        /// <summary>
        /// Hops numJumps times (each up by jumpPower, OutQuad up and back down) while x and z go
        /// linearly and y eases (OutQuad) to endValue, along the Sequence's own ease.
        /// </summary>
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            numJumps = Math.Max(numJumps, 1);
            Vector3 start = Vector3.zero;
            Sequence s = new Sequence { target = target, duration = Math.Max(0f, duration) };
            s.startup = () => start = target.localPosition;
            s.apply = e =>
            {
                Vector3 p = start + (endValue - start) * e;
                p.y = start.y + (endValue.y - start.y) * EaseManager.Evaluate(Ease.OutQuad, e);
                if (e < 1f)
                {
                    float seg = e * numJumps * 2f;
                    int k = (int)seg;
                    p.y += jumpPower * EaseManager.Evaluate(Ease.OutQuad, k % 2 == 0 ? seg - k : 1f - (seg - k));
                }
                target.localPosition = p;
            };
            DOTweenEngine.tweens.Add(s);
            return s;
        }

        /// <summary>Kills the tweens of this component (complete: jump them to their end, firing OnComplete).</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
