using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A button that shows a rewarded video; onRewardedVideoEvent gets this button and whether the
/// video was watched to the end. It listens to the Button on its own object.
/// </summary>
[RequireComponent(typeof(Button))]
public class RewardedVideoButton : MonoBehaviour {
    [Serializable]
    public class RewardedVideoButtonEvent : UnityEvent<RewardedVideoButton, bool> {
    }

    public RewardedVideoButtonEvent onRewardedVideoEvent = new RewardedVideoButtonEvent();

    void Awake() {
        this.GetComponent<Button>().onClick.AddListener(this.OnClick);
    }

    public void OnClick() {
        AdManager.ShowRewardedVideo((bool success) => {
            this.onRewardedVideoEvent.Invoke(this, success);
        });
    }
}
