/*
 * Refreshes a credit label from saved data on Start and on every OnEnable, so reopening it shows
 * the current amount.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the saved credits ("N0") on its Text.
/// </summary>
public class CreditsText : MonoBehaviour {
    public Text text;

    void Start() {
        this.UpdateCredits();
    }

    void OnEnable() {
        this.UpdateCredits();
    }

    public void UpdateCredits() {
        // Falls back to a Text on this object; without one, nothing is written.
        if (this.text == null) {
            this.text = this.GetComponent<Text>();
        }
        if (this.text != null) {
            this.text.text = PlayerPrefsObject.credits().ToString("N0", LocalizationHelper.cultureInfo);
        }
    }
}
