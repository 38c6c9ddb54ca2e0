/// <summary>
/// The daily video reward: its button shows a rewarded video and, once it is watched to the end,
/// claims the scheduled reward (onSucceed).
/// </summary>
public class DailyRewardedVideoButton : ScheduledRewardButton {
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
