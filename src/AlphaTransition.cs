using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A splash screen: Show activates it and fades its alpha in over duration seconds, then raises
/// onAlphaFinish; Hide fades it out (or not, when immediate) and deactivates it.
/// </summary>
public class AlphaTransition : MonoBehaviour {
    public float duration = 0.5f;
    public float alpha;

    public event Action onAlphaFinish;

    private Coroutine alphaCoroutine;
    private bool shown;

    public void Show() {
        // Showing again while shown (or fading in) keeps the running fade.
        if (this.shown && this.isActiveAndEnabled) {
            return;
        }
        this.shown = true;
        this.StopAlpha();
        GameObjectHelper.Activate(this, true);

        if (this.duration <= 0f || !this.isActiveAndEnabled) {
            this.alpha = 1f;
            this.RaiseAlphaFinish();
            return;
        }

        this.alphaCoroutine = this.StartCoroutine(this.AlphaTo(0f, 1f));
    }

    public void Hide(bool immediate) {
        this.shown = false;
        this.StopAlpha();

        if (immediate || this.duration <= 0f || !this.isActiveAndEnabled) {
            this.alpha = 0f;
            GameObjectHelper.Activate(this, false);
            return;
        }

        this.alphaCoroutine = this.StartCoroutine(this.AlphaTo(this.alpha, 0f));
    }

    private void StopAlpha() {
        if (this.alphaCoroutine != null) {
            this.StopCoroutine(this.alphaCoroutine);
            this.alphaCoroutine = null;
        }
    }

    private void RaiseAlphaFinish() {
        if (this.onAlphaFinish != null) {
            this.onAlphaFinish();
        }
    }

    private IEnumerator AlphaTo(float from, float to) {
        yield return MonoBehaviourHelper.Tween(from, to, this.duration, a => this.alpha = a);
        this.alpha = to;
        this.alphaCoroutine = null;

        if (to >= 1f) {
            this.RaiseAlphaFinish();
        } else {
            GameObjectHelper.Activate(this, false);
        }
    }
}
