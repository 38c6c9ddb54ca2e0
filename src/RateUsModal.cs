using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The rate-us prompt: Rate now opens the store page, marks rating done and raises onRateNow;
/// Later closes it.
/// </summary>
public class RateUsModal : MonoBehaviour {
    public Button rateNowButton;
    public Button laterButton;
    public UnityEvent onRateNow = new UnityEvent();

    void Awake() {
        if (this.rateNowButton != null) this.rateNowButton.onClick.AddListener(this.RateNow);
        if (this.laterButton != null) this.laterButton.onClick.AddListener(this.Later);
    }

    public void Show() {
        GameObjectHelper.Activate(this, true);
    }

    public void Close() {
        GameObjectHelper.Activate(this, false);
    }

    public void RateNow() {
        CommonHelper.OpenURL(CommonHelper.googlePlayStoreAppDeepLink);
        PlayerPrefsObject.rateUsDone(true);
        this.Close();
        this.onRateNow.Invoke();
    }

    public void Later() {
        this.Close();
    }
}
