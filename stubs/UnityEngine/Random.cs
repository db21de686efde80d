// Stand-in for the Unity engine's Random: seeded, so every run repeats.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random(0);

        /// <summary>Seeds the generator, as the engine's Random.InitState does.</summary>
        public static void InitState(int seed) => generator = new System.Random(seed);

        public static float value => (float)generator.NextDouble();

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);

        /// <summary>An int in [min, max), the upper bound excluded; min when max is not above it.</summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = Range(0f, 2f * Mathf.PI), radius = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
            }
        }
    }
}
