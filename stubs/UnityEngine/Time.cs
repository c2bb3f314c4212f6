// Stand-in for Unity's Time: a clock that the frame loop advances by a fixed step, so runs repeat exactly.
namespace UnityEngine
{
    public static class Time
    {
        static float s_TimeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime { get { return deltaTime; } }
        /// <summary>
        /// The setter ignores the value and the getter follows timeScale, whereas in Unity
        /// assigning fixedDeltaTime sets the fixed step and timeScale leaves it unchanged.
        /// </summary>
        public static float fixedDeltaTime { get { return EngineLoop.FrameTime * s_TimeScale; } set { } }
        public static float fixedTime { get { return time; } }
        public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static int renderedFrameCount { get { return frameCount; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int captureFramerate { get; set; }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }
        static float s_LevelLoadTime;

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = step * s_TimeScale;
            time += deltaTime;
        }
        internal static void LevelLoaded() { s_LevelLoadTime = time; }
        internal static void ResetClock()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = s_LevelLoadTime = 0f;
            frameCount = 0;
            s_TimeScale = 1f;
        }
    }
}
