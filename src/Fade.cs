using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Shows a panel by fading its alpha 0 to 1 over duration seconds, hides it by fading back to 0
/// and deactivating it; each end raises its event.
/// </summary>
public class Fade : MonoBehaviour {
    public float duration = 0.5f;
    public float alpha = 1f;

    public UnityEvent onFinishedFadeIn = new UnityEvent();
    public UnityEvent onFinishedFadeOut = new UnityEvent();

    private Coroutine fadeCoroutine;

    /// <summary>
    /// force skips the animation: the panel is at once fully shown and the event raised.
    /// </summary>
    public void FadeIn(bool force = false) {
        this.StopFade();
        GameObjectHelper.Activate(this, true);

        if (force || this.duration <= 0f || !this.isActiveAndEnabled) {
            this.alpha = 1f;
            this.onFinishedFadeIn.Invoke();
            return;
        }

        this.fadeCoroutine = this.StartCoroutine(this.FadeTo(0f, 1f));
    }

    public void FadeOut() {
        this.StopFade();

        // An inactive panel cannot run the animation; it ends at once.
        if (this.duration <= 0f || !this.isActiveAndEnabled) {
            this.alpha = 0f;
            GameObjectHelper.Activate(this, false);
            this.onFinishedFadeOut.Invoke();
            return;
        }

        this.fadeCoroutine = this.StartCoroutine(this.FadeTo(this.alpha, 0f));
    }

    private void StopFade() {
        if (this.fadeCoroutine != null) {
            this.StopCoroutine(this.fadeCoroutine);
            this.fadeCoroutine = null;
        }
    }

    private IEnumerator FadeTo(float from, float to) {
        yield return MonoBehaviourHelper.Tween(from, to, this.duration, a => this.alpha = a);
        this.alpha = to;
        this.fadeCoroutine = null;

        if (to >= 1f) {
            this.onFinishedFadeIn.Invoke();
        } else {
            GameObjectHelper.Activate(this, false);
            this.onFinishedFadeOut.Invoke();
        }
    }
}
