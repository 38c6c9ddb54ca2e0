using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A help tooltip. Hidden, the component is disabled (so isActiveAndEnabled is false) and its
/// content object and own graphic are off; FadeIn shows it for a while, then it hides again.
/// Its object stays active so that MenuHelpButton can find it.
/// </summary>
public class MenuTooltip : MonoBehaviour {
    public GameObject content;

    private Coroutine hideCoroutine;

    void Awake() {
        this.Hide();
    }

    public void FadeIn(float duration) {
        this.StopHide();
        this.enabled = true;
        this.SetVisible(true);
        if (this.isActiveAndEnabled) {
            this.hideCoroutine = this.StartCoroutine(this.HideAfter(duration));
        }
    }

    public void Hide() {
        this.StopHide();
        this.SetVisible(false);
        this.enabled = false;
    }

    private void StopHide() {
        if (this.hideCoroutine != null) {
            this.StopCoroutine(this.hideCoroutine);
            this.hideCoroutine = null;
        }
    }

    private IEnumerator HideAfter(float duration) {
        yield return new WaitForSeconds(duration);
        this.hideCoroutine = null;
        this.Hide();
    }

    private void SetVisible(bool visible) {
        if (this.content != null) {
            this.content.SetActive(visible);
        }
        Graphic graphic = this.GetComponent<Graphic>();
        if (graphic != null) {
            graphic.enabled = visible;
        }
    }
}
