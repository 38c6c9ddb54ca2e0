/// <summary>
/// Base of the PlayerPrefs-backed settings objects: one lazily created instance holds the cached
/// values, and every key is prefixed with the instance's prefix.
/// </summary>
public abstract class PlayerPrefsObjectBase<T> where T : PlayerPrefsObjectBase<T>, new()
{
    private static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
                _instance = new T();
            return _instance;
        }
    }

    public static string FormatKey(string key)
    {
        return instance.GetFormattedPrefix() + key;
    }

    protected abstract string GetFormattedPrefix();
}
