/*
 * Lets one help button toggle every MenuTooltip found in the scene at Start: tooltips that are
 * hidden fade in for showDuration seconds, and visible ones are hidden.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class MenuHelpButton : MonoBehaviour {
    private Button button;
    private MenuTooltip[] tooltips;
    public float showDuration = 5.0f;

    // Use this for initialization
    void Start() {
        this.button = this.GetComponent<Button>();
        // The list is captured once, so tooltips created after Start are not toggled.
        this.tooltips = GameObject.FindObjectsOfType<MenuTooltip>();
        this.button.onClick.AddListener(this.OnClick);
    }

    public void OnClick() {
        for (int i = 0; i < this.tooltips.Length; i++) {
            // Skips tooltips whose direct parent is switched off. Only that parent's own active
            // flag is checked.
            if (this.tooltips[i].transform.parent != null && 
                !this.tooltips[i].transform.parent.gameObject.activeSelf) {
                continue;
            }

            if (!this.tooltips[i].isActiveAndEnabled) {
                this.tooltips[i].FadeIn(this.showDuration);
            } else {
                this.tooltips[i].Hide();
            }
        }
    }
}
