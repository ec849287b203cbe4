// Stand-in for DOTween's Tweener (DG.Tweening.Tweener): a tween that moves a value from its start to an end value.
using System;

namespace DG.Tweening
{
    public partial class Tweener : Tween
    {
        // The value as floats (1 for float, 3 for Vector3, 4 for Color): read at startup, written each frame.
        internal Func<float[]> getter;
        internal Action<float[]> setter;
        internal float[] endValue;
        internal float[] startValue;
        internal float[] changeValue;
        internal bool snapping;
        internal RotateMode rotateMode = RotateMode.FastBeyond360;
        internal bool isRotation;
        // Custom tweens (jump) write their own value from the progress.
        internal Action customStartup;
        internal Action<float> customApply;

        internal Tweener() { }

        internal override void Startup()
        {
            if (customStartup != null) { customStartup(); return; }
            if (getter == null) return;
            startValue = getter();
            int n = startValue.Length;
            changeValue = new float[n];
            float[] end = new float[n];
            for (int i = 0; i < n; i++)
                end[i] = isRelative ? startValue[i] + endValue[i] : endValue[i];
            for (int i = 0; i < n; i++)
            {
                float ev = end[i];
                if (isRotation && rotateMode == RotateMode.Fast && !isRelative)
                {
                    if (ev > 360f) ev %= 360f;
                    float c = ev - startValue[i];
                    float abs = Math.Abs(c);
                    if (abs > 180f) c = c > 0 ? -(360f - abs) : 360f - abs;
                    changeValue[i] = c;
                }
                else changeValue[i] = ev - startValue[i];
            }
        }

        internal override void Apply(float e, int incr, double loopPosition)
        {
            if (customApply != null) { customApply(e); return; }
            if (setter == null || startValue == null) return;
            int n = startValue.Length;
            float[] v = new float[n];
            for (int i = 0; i < n; i++)
            {
                v[i] = startValue[i] + changeValue[i] * (e + incr);
                if (snapping) v[i] = (float)Math.Round(v[i]);
            }
            setter(v);
        }
    }
}
