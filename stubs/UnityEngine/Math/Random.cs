// Stand-in for UnityEngine's Random (the Unity engine cannot run here). Seedable with InitState(seed).
namespace UnityEngine
{
    public static partial class Random
    {
        static System.Random rng = new System.Random();
        static int currentSeed;

        /// <summary>Reseeds the generator so a run can be repeated.</summary>
        public static void InitState(int seed) { currentSeed = seed; rng = new System.Random(seed); }

        public static int seed
        {
            get { return currentSeed; }
            set { InitState(value); }
        }

        /// <summary>Float in [min, max] (both inclusive, as Unity's).</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
        }

        /// <summary>Int in [min, max) (max exclusive); returns min when max &lt;= min, as Unity's.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            return rng.Next(minInclusive, maxExclusive);
        }

        public static float value { get { return (float)rng.NextDouble(); } }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float a = value * 2f * Mathf.PI, r = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r);
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = value * 2f * Mathf.PI, r = Mathf.Sqrt(1f - z * z);
                return new Vector3(Mathf.Cos(a) * r, Mathf.Sin(a) * r, z);
            }
        }

        public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }

        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }

        public static Color ColorHSV() { return new Color(value, value, value, 1f); }
    }
}
