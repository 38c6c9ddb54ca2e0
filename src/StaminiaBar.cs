using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The thief's stamina as a bar: value 0..1 is the fill of its image, and its text shows it in percent.
/// </summary>
public class StaminiaBar : MonoBehaviour {
    public Image fillImage;
    public Text valueText;

    private float _value = 1f;

    public float value {
        get { return this._value; }
        set {
            this._value = Mathf.Clamp01(value);
            if (this.fillImage != null) {
                this.fillImage.fillAmount = this._value;
            }
            if (this.valueText != null) {
                this.valueText.text = Mathf.RoundToInt(this._value * 100f) + "%";
            }
        }
    }
}
