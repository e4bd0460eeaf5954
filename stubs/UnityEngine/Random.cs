// Stand-in for the Unity engine's Random: a seeded generator, so runs repeat (Host.Reset seeds it again).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random random = new System.Random(0);

        /// <summary>
        /// 0..1, both ends included.
        /// </summary>
        public static float value { get { return random.Next(0, 16777217) / 16777216f; } }

        /// <summary>
        /// min included, max excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        internal static void Reset()
        {
            random = new System.Random(0);
        }
    }
}
