using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test from a new game: engine reset, no saved settings, no cached ones.</summary>
public static class Fresh
{
    public static void Start()
    {
        Engine.Reset();
        Engine.prefsFile = null;
        typeof(PlayerPrefsObjectBase<PlayerPrefsObject>)
            .GetField("instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy)
            ?.SetValue(null, new PlayerPrefsObject());
    }
}
