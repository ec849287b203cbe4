// Stand-in for UnityEngine's Random (the Unity engine cannot run here).
namespace UnityEngine
{
    public static partial class Random
    {
        static readonly System.Random rng = new System.Random();

        /// <summary>Float in [min, max] (both inclusive, as Unity's).</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
        }

        /// <summary>Int in [min, max) (max exclusive); returns min when max &lt;= min, as Unity's.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float a = (float)rng.NextDouble() * 2f * Mathf.PI, r = Mathf.Sqrt((float)rng.NextDouble());
                return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r);
            }
        }
    }
}
