/// <summary>
/// A scene to load with its parameters (subclasses add them, as GarageScene does).
/// </summary>
public class SceneParams
{
    public string sceneName;

    public virtual void LoadSceneAsync()
    {
        LoadingPanel.Show();
        SceneLoader.LoadSceneAsync(sceneName);
    }
}
