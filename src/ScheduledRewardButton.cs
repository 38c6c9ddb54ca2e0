/*
 * A reward button whose claims must be more than hours apart and are capped at limit in total,
 * with the last claim time and the claim count kept in PlayerPrefs under the two configured keys.
 * LoadPlayerPrefs reads both values and derives the button state, the remaining claims and the
 * reward. Save rechecks allowed, stores the new time and count, fires onSucceed and reloads.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class ScheduledRewardButton : MonoBehaviour
{
    [Header("UI")]
    public Button button;
    public Text remainingText;
    public Text rewardText;

    [Header("Player Prefs")]
    [FormerlySerializedAs("Last Date Key")][Space(5f)] public string ppKeyLastDateDailyReward;
    [FormerlySerializedAs("Rewards Count Key")] public string ppKeyRewardCount;
    public ScheduledRewardButtonEvent onSucceed;

    [Header("Config")]
    [Space(5f)] public int limit = 10;
    public int startReward = 1000;
    public int increment = 100;
    public int hours = 24;

    public DateTime lastDate { get; protected set; }
    public int count { get; protected set; }
    public int remaining { get; protected set; }
    public int currentReward { get; protected set; }
    public virtual bool allowed
    {
        get
        {
            // Strictly greater than. With the minDateTime default, the first claim is allowed
            // unless the limit is 0; no claim is allowed once count reaches the limit.
            var totalHours = (AppManager.now - lastDate).TotalHours;
            return totalHours > hours && count < limit;
        }
    }

    protected virtual void Start()
    {
        LoadPlayerPrefs();
    }

    protected virtual void LoadPlayerPrefs()
    {
        lastDate = PlayerPrefsHelper.GetDateTime(ppKeyLastDateDailyReward, SystemHelper.minDateTime);
        count = PlayerPrefsHelper.GetInt(ppKeyRewardCount, 0);
        button.interactable = allowed;
        remaining = limit - count;
        // The reward grows by increment for each past claim: with the defaults and count 3, it is
        // 1000 + 3 × 100 = 1300, and remaining is 10 − 3 = 7.
        currentReward = startReward + count * increment;
        rewardText.text = string.Format("{0}", currentReward);
        remainingText.text = remaining.ToString();
    }

    public virtual void Save(Action<bool> callback)
    {
        // The check and the writes run inside the callback passed to AppManager.RefreshNow, so
        // allowed is evaluated there rather than before the call.
        AppManager.RefreshNow(() =>
        {
            if (!allowed)
            {
                if (callback != null)
                {
                    callback(false);
                }
                LoadPlayerPrefs();
            }
            else
            {
                lastDate = AppManager.now;
                PlayerPrefsHelper.SetDateTime(ppKeyLastDateDailyReward, lastDate);
                // The count is reread from PlayerPrefs before incrementing, so the stored value,
                // not the field, is the base.
                count = PlayerPrefsHelper.GetInt(ppKeyRewardCount, 0);
                count++;
                PlayerPrefsHelper.SetInt(ppKeyRewardCount, count);
                if (button.interactable)
                {
                    button.interactable = false;
                }
                if (callback != null)
                {
                    callback(true);
                }
                // currentReward still holds the value for the claim just made; LoadPlayerPrefs
                // then moves it to the next one, for example from 1000 to 1100.
                onSucceed.Invoke(this, currentReward);
                LoadPlayerPrefs();
            }
        });
    }

    [System.Serializable]
    public class ScheduledRewardButtonEvent : UnityEvent<ScheduledRewardButton, int>
    {
    }
}
