/*
 * Passes through Unity's application name, identifier and version and the render fog switch, and
 * sets one shadow mode on every light in the scene.
 */
using UnityEngine;

public static class AppSettingsHelper
{
    public static string productName { get { return Application.productName; } }
    public static string identifier { get { return Application.identifier; } }
    public static string version { get { return Application.version; } }

    public static bool fog
    {
        get { return RenderSettings.fog; }
        set { RenderSettings.fog = value; }
    }

    public static void SetShadows(bool value, LightShadows lightShadows = LightShadows.Hard)
    {
        // Only lights found at the moment of the call change, and turning shadows off sets None
        // whatever lightShadows holds.
        var lights = GameObject.FindObjectsOfType<Light>();

        foreach (var light in lights)
            light.shadows = value ? lightShadows : LightShadows.None;
    }
}
