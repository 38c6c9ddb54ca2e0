using UnityEngine;

/// <summary>
/// The daily share reward: its button shares the project's link on Facebook and, once the share
/// succeeds, claims the scheduled reward (onSucceed).
/// </summary>
public class FacebookDailyShareButton : ScheduledRewardButton {
    public void Share() {
        if (!this.allowed) {
            return;
        }

        FacebookManager.ShareLink(AppConst.projectData.fb_share_link_url, result => {
            if (result != null && result.success && !result.cancelled) {
                this.Save(null);
            }
        });
    }
}
