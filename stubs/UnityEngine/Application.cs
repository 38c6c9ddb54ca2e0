// Stand-in for UnityEngine's Application (engine stand-in; no real engine here).
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Portuguese = 28, Russian = 30, Spanish = 34, Unknown = 42 }

    public class Application
    {
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Company";
        public static string identifier { get; set; } = "com.company.game";
        public static string version { get; set; } = "1.0";
        public static string unityVersion { get { return "stand-in"; } }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }
        public static string dataPath { get { return System.AppContext.BaseDirectory; } }

        // Quit: sends OnApplicationQuit, saves PlayerPrefs and tells the host (Engine.quitRequested).
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Engine.behaviours.ToArray()) if (mb.live) Lifecycle.Send(mb, "OnApplicationQuit", null);
            PlayerPrefs.Save();
            Engine.quitRequested = true;
        }
        public static void Quit(int exitCode) { Quit(); }
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
            Engine.openedUrls.Add(url);
        }
    }
}
