using UnityEngine.SceneManagement;

public static class SceneLoader
{
    private static string pendingSceneName;
    private static int showCountAtRequest;

    /// <summary>
    /// Loads the scene in place of the open ones. The loading panel is hidden once it has loaded,
    /// unless the new scene showed the panel again itself (GameScene keeps it until it is set up).
    /// The clock (AppManager.now) is refreshed first, so the new scene reads the current time.
    /// </summary>
    public static void LoadSceneAsync(string sceneName)
    {
        AppManager.RefreshNow();
        pendingSceneName = sceneName;
        showCountAtRequest = LoadingPanel.showCount;

        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
    }

    private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name != pendingSceneName)
            return;

        SceneManager.sceneLoaded -= OnSceneLoaded;
        pendingSceneName = null;

        if (LoadingPanel.showCount == showCountAtRequest)
            LoadingPanel.Hide();
    }
}
