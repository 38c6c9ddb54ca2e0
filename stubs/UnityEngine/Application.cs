// Stand-in for UnityEngine's Application (engine stand-in; no real engine here).
namespace UnityEngine;

public class Application
{
    public static string productName => "Game";
    public static string identifier => "com.company.game";
    public static string version => "1.0";

    // Quit: sends OnApplicationQuit, saves PlayerPrefs and tells the host (Engine.quitRequested).
    public static void Quit()
    {
        foreach (MonoBehaviour mb in Engine.behaviours.ToArray()) if (mb.live) Lifecycle.Send(mb, "OnApplicationQuit", null);
        PlayerPrefs.Save();
        Engine.quitRequested = true;
    }
    public static void OpenURL(string url)
    {
        Debug.Log("OpenURL: " + url);
        Engine.openedUrls.Add(url);
    }
}
