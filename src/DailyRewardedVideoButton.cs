/// <summary>
/// The daily video reward: its button shows a rewarded video and, once it is watched to the end,
/// claims the scheduled reward (onSucceed).
/// </summary>
public class DailyRewardedVideoButton : ScheduledRewardButton {
    private bool listening;

    protected override void Start() {
        base.Start();
        if (!this.listening && this.button != null) {
            this.button.onClick.AddListener(this.ShowVideo);
            this.listening = true;
        }
    }

    public void ShowVideo() {
        if (!this.allowed) {
            return;
        }

        AdManager.ShowRewardedVideo(success => {
            if (success) {
                this.Save(null);
            }
        });
    }
}
