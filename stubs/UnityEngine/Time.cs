// Stand-in for UnityEngine's Time (engine stand-in; no real engine here): one 0.02 s step per frame.
namespace UnityEngine;

public class Time
{
    const float Step = 0.02f;
    static double now, levelLoad;
    static float scale = 1f;

    public static float time => (float)now;
    public static double timeAsDouble => now;
    public static float timeSinceLevelLoad => (float)(now - levelLoad);
    /// <summary>
    /// A fixed 0.02 s step times timeScale, where Unity measures the real time of each frame.
    /// </summary>
    public static float deltaTime => Step * scale;
    public static float fixedDeltaTime { get; set; } = Step;
    public static int frameCount { get; private set; }
    public static float timeScale { get => scale; set => scale = value < 0f ? 0f : value; }

    internal static void BeginFrame() { frameCount++; now += Step * scale; }
    internal static void OnLevelLoaded() => levelLoad = now;
    internal static void Reset() { now = levelLoad = 0; scale = 1f; frameCount = 0; fixedDeltaTime = Step; }
}
