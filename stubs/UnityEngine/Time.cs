// Stand-in for UnityEngine's Time (engine stand-in; no real engine here): one 0.02 s step per frame.
namespace UnityEngine
{
    public class Time
    {
        const float Step = 0.02f;
        static double now, unscaledNow, levelLoad;
        static float scale = 1f;

        public static float time { get { return (float)now; } }
        public static double timeAsDouble { get { return now; } }
        public static float unscaledTime { get { return (float)unscaledNow; } }
        public static double unscaledTimeAsDouble { get { return unscaledNow; } }
        public static float realtimeSinceStartup { get { return (float)unscaledNow; } }
        public static float timeSinceLevelLoad { get { return (float)(now - levelLoad); } }
        public static float deltaTime { get { return Step * scale; } }
        public static float unscaledDeltaTime { get { return Step; } }
        public static float smoothDeltaTime { get { return Step * scale; } }
        public static float fixedDeltaTime { get; set; } = Step;
        public static float fixedTime { get { return (float)now; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }
        public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }

        internal static void BeginFrame() { frameCount++; now += Step * scale; unscaledNow += Step; }
        internal static void OnLevelLoaded() { levelLoad = now; }
        internal static void Reset() { now = 0; unscaledNow = 0; levelLoad = 0; scale = 1f; frameCount = 0; fixedDeltaTime = Step; }
    }
}
