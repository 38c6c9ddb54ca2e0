// Stand-in for UnityEngine's Random (engine stand-in; no real engine here). Seeded: InitState replaces the generator.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(0);
        public static void InitState(int seed) => rng = new System.Random(seed);
        // [min, max); min when equal.
        public static int Range(int min, int max) => max > min ? min + (int)(rng.NextDouble() * ((long)max - min))
            : max == min ? min : max + 1 + (int)(rng.NextDouble() * ((long)min - max));
        // [min, max], both ends inclusive.
        public static float Range(float min, float max) => min + (max - min) * value;
        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);
    }
}
