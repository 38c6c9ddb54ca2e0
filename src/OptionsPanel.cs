using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The options panel: its toggles show and save PlayerPrefsObject's graphics (effects), fog,
/// shadows, map and gauge flags; fog and shadows take effect at once through AppSettingsHelper.
/// The steering dropdown and unit toggles show the saved values (SteeringModeUI, UnitUI) and save
/// changes through the handlers below; the unit toggles switch each other.
/// </summary>
public class OptionsPanel : MonoBehaviour {
    public Toggle graphicsQualityToggle;
    public Text graphicsQualityTooltipText;
    public string highQualityLabel = "High quality";
    public string lowQualityLabel = "Low quality";
    public Toggle fogToggle;
    public Toggle shadowsToggle;
    public Toggle mapToggle;
    public Toggle gaugeToggle;
    public Toggle kmhToggle;
    public Toggle mphToggle;

    private bool refreshing;

    void Awake() {
        this.Listen();
    }

    void OnEnable() {
        this.Refresh();
    }

    public void Show() {
        GameObjectHelper.Activate(this, true);
        this.Refresh();
    }

    /// <summary>
    /// Also refreshes, so that closing the panel on a start applies the saved fog and shadows.
    /// </summary>
    public void Close() {
        GameObjectHelper.Activate(this, false);
        this.Refresh();
    }

    /// <summary>
    /// The tooltip of the graphics toggle names the current choice.
    /// </summary>
    public void UpdateGraphicsQualityToggleTooltip() {
        if (this.graphicsQualityTooltipText != null) {
            this.graphicsQualityTooltipText.text = PlayerPrefsObject.enableFX() ? this.highQualityLabel : this.lowQualityLabel;
        }
    }

    #region Toggles
    public void OnSteeringModeDropdown(int value) {
        PlayerPrefsObject.steeringMode((VehicleETCInput.SteeringMode)value);
    }

    public void OnKmhToggle(bool isOn) {
        this.SetUnit(isOn ? MathHelper.Unit.Kmh : MathHelper.Unit.Mph);
    }

    public void OnMphToggle(bool isOn) {
        this.SetUnit(isOn ? MathHelper.Unit.Mph : MathHelper.Unit.Kmh);
    }

    private void SetUnit(MathHelper.Unit unit) {
        PlayerPrefsObject.unit((int)unit);
        this.kmhToggle.isOn = unit == MathHelper.Unit.Kmh;
        this.mphToggle.isOn = unit == MathHelper.Unit.Mph;
    }

    public void OnGraphicsQualityToggle(bool isOn) {
        if (this.refreshing) return;
        PlayerPrefsObject.enableFX(isOn);
        this.UpdateGraphicsQualityToggleTooltip();
    }

    public void OnFogToggle(bool isOn) {
        if (this.refreshing) return;
        PlayerPrefsObject.enableFog(isOn);
        AppSettingsHelper.fog = isOn;
    }

    public void OnShadowsToggle(bool isOn) {
        if (this.refreshing) return;
        PlayerPrefsObject.enableShadows(isOn);
        AppSettingsHelper.SetShadows(isOn);
    }

    public void OnMapToggle(bool isOn) {
        if (this.refreshing) return;
        PlayerPrefsObject.enableMap(isOn);
    }

    public void OnGaugeToggle(bool isOn) {
        if (this.refreshing) return;
        PlayerPrefsObject.enableGauge(isOn);
    }
    #endregion

    private void Listen() {
        if (this.graphicsQualityToggle != null) this.graphicsQualityToggle.onValueChanged.AddListener(this.OnGraphicsQualityToggle);
        if (this.fogToggle != null) this.fogToggle.onValueChanged.AddListener(this.OnFogToggle);
        if (this.shadowsToggle != null) this.shadowsToggle.onValueChanged.AddListener(this.OnShadowsToggle);
        if (this.mapToggle != null) this.mapToggle.onValueChanged.AddListener(this.OnMapToggle);
        if (this.gaugeToggle != null) this.gaugeToggle.onValueChanged.AddListener(this.OnGaugeToggle);
    }

    /// <summary>
    /// Puts the saved values on the toggles without saving them again, and applies the saved fog
    /// and shadows.
    /// </summary>
    private void Refresh() {
        this.refreshing = true;
        if (this.graphicsQualityToggle != null) this.graphicsQualityToggle.isOn = PlayerPrefsObject.enableFX();
        if (this.fogToggle != null) this.fogToggle.isOn = PlayerPrefsObject.enableFog();
        if (this.shadowsToggle != null) this.shadowsToggle.isOn = PlayerPrefsObject.enableShadows();
        if (this.mapToggle != null) this.mapToggle.isOn = PlayerPrefsObject.enableMap();
        if (this.gaugeToggle != null) this.gaugeToggle.isOn = PlayerPrefsObject.enableGauge();
        this.refreshing = false;
        AppSettingsHelper.fog = PlayerPrefsObject.enableFog();
        AppSettingsHelper.SetShadows(PlayerPrefsObject.enableShadows());
        this.UpdateGraphicsQualityToggleTooltip();
    }
}
