using System;
using System.Collections;
using UnityEngine;

public static class MonoBehaviourHelper
{
    /// <summary>
    /// Calls action after seconds, on a coroutine of owner (so it is dropped if owner is disabled
    /// or destroyed first).
    /// </summary>
    public static Coroutine SetTimeout(MonoBehaviour owner, Action action, float seconds)
    {
        return owner.StartCoroutine(Timeout(action, seconds));
    }

    private static IEnumerator Timeout(Action action, float seconds)
    {
        yield return new WaitForSeconds(seconds);

        if (action != null)
            action();
    }

    /// <summary>
    /// Moves a value from `from` to `to` over duration seconds, one step a frame (fades).
    /// </summary>
    public static IEnumerator Tween(float from, float to, float duration, Action<float> set)
    {
        float elapsed = 0f;
        set(from);
        while (elapsed < duration)
        {
            yield return null;
            elapsed += Time.deltaTime;
            set(Mathf.Lerp(from, to, Mathf.Clamp01(elapsed / duration)));
        }
    }
}
