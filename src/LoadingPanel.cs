using UnityEngine;

/// <summary>
/// The loading overlay shown across scene loads: its state is static so that a view in any scene
/// (or the host) can show it.
/// </summary>
public static class LoadingPanel
{
    public static bool visible;
    public static float progress;
    public static int showCount;

    public static void Show(float progress = 0)
    {
        LoadingPanel.progress = Mathf.Clamp01(progress);
        visible = true;
        showCount++;
        Debug.Log(string.Format("Loading panel: shown ({0:0}%)", LoadingPanel.progress * 100f));
    }

    public static void Hide()
    {
        if (!visible)
            return;

        visible = false;
        Debug.Log("Loading panel: hidden");
    }
}
