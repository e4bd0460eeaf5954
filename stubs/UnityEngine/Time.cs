// Stand-in for the Unity engine's Time: game time that the host advances by a fixed step per frame.
namespace UnityEngine
{
    public static class Time
    {
        // Kept as decimals of the float values, so that sums of steps such as 0.02 stay exact.
        internal static decimal exactTime;
        static decimal exactUnscaled, exactDelta = (decimal)Host.step;

        public static float timeScale { get; set; } = 1;
        public static float unscaledDeltaTime { get; private set; } = Host.step;

        public static float time { get { return (float)exactTime; } }

        public static float deltaTime { get { return (float)exactDelta; } }

        public static float unscaledTime { get { return (float)exactUnscaled; } }

        /// <summary>
        /// Advances with the frames, like unscaledTime, so that runs repeat exactly.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)exactUnscaled; } }

        internal static void BeginFrame(float step)
        {
            exactDelta = (decimal)step * (decimal)timeScale;
            unscaledDeltaTime = step;
        }

        internal static void EndFrame()
        {
            exactTime += exactDelta;
            exactUnscaled += (decimal)unscaledDeltaTime;
        }

        internal static void Reset(float step)
        {
            exactTime = exactUnscaled = 0;
            exactDelta = (decimal)step;
            unscaledDeltaTime = step;
            timeScale = 1;
        }
    }
}
