using System;

public static class AppManager
{
    /// <summary>
    /// Where the time comes from; tests may replace it.
    /// </summary>
    public static Func<DateTime> clock = () => DateTime.Now;

    /// <summary>
    /// The time of the last refresh.
    /// </summary>
    public static DateTime now = DateTime.Now;

    public static void RefreshNow(Action callback = null)
    {
        now = clock();

        if (callback != null)
            callback();
    }
}
