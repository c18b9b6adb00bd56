// Stand-in for Unity's math types (not the real engine): UnityEngine.Random on one System.Random.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// A seed gives System.Random's sequence, not the numbers Unity gives for that seed.
        /// </summary>
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }
        internal static void ResetState() { rng = new System.Random(); }

        public static float value => (float)(rng.Next(0x1000001) / (double)0x1000000);
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
    }
}
