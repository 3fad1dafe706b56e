// Stand-in for UnityEngine.Time (no Unity here): fixed frames of 1/30 s, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        public static float fixedTime { get { return time; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }
        internal static float levelLoadTime;

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Engine.FrameTime;
            deltaTime = Engine.FrameTime * scale;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
            // Grows only by whole frames, so it tracks simulated frames; Unity's
            // realtimeSinceStartup follows the wall clock.
            realtimeSinceStartup += unscaledDeltaTime;
        }

        internal static void ResetClock()
        {
            scale = 1f;
            deltaTime = unscaledDeltaTime = 0f;
            time = unscaledTime = realtimeSinceStartup = levelLoadTime = 0f;
            frameCount = 0;
        }
    }
}
