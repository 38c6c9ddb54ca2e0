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
}
