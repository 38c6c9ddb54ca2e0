using System;
using UnityEngine;

public static class MathHelper
{
    public enum Unit
    {
        Kmh = 0,
        Mph = 1,
    }

    public const float km2m = 1000f;
    public const float kmh2mph = 0.621371f;
    public const float km2mi = 0.621371f;

    public const string abbreviation_Kmh = "km/h";
    public const string abbreviation_MPH = "mph";
    public const string abbreviation_Km = "km";
    public const string abbreviation_mi = "mi";

    private static int seedCount;

    /// <summary>
    /// Reseeds UnityEngine.Random from the clock; the call count is mixed in so that calls within
    /// the same tick still get different seeds.
    /// </summary>
    public static void SeedRandom()
    {
        seedCount++;
        long ticks = DateTime.Now.Ticks;
        UnityEngine.Random.InitState((int)(ticks ^ (ticks >> 32)) ^ (seedCount * 7919));
    }

    /// <summary>
    /// True when position lies behind the observer's facing (negative along its forward).
    /// </summary>
    public static bool IsBehind(Transform observer, Vector3 position)
    {
        return Vector3.Dot(observer.forward, position - observer.position) < 0f;
    }

    public static bool IsInRadius(Vector3 a, Vector3 b, float radius)
    {
        return (a - b).sqrMagnitude <= radius * radius;
    }

    public static bool IsZero(Vector3 v)
    {
        return v.x == 0f && v.y == 0f && v.z == 0f;
    }

    /// <summary>
    /// value as a rounded percentage of total; 0 when total is 0.
    /// </summary>
    public static int PercentToInt(int value, int total)
    {
        if (total == 0)
            return 0;

        return Mathf.RoundToInt(value * 100f / total);
    }

    /// <summary>
    /// The steer input (-1..1) that turns a car toward point: the point's angle off the car's
    /// forward over the car's largest steer angle.
    /// </summary>
    public static float SteerTowards(Transform car, Vector3 point, float maxSteerAngle)
    {
        Vector3 local = car.InverseTransformPoint(point);
        return Mathf.Clamp(Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg / maxSteerAngle, -1f, 1f);
    }
}
