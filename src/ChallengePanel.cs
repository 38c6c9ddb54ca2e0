/*
 * Panel for the active challenge, showing reward, price, title, race number and best times. A run
 * can start through a credits payment, a rewarded video, a free play button or practice, and every
 * path goes through PlayChallenge, which calls ChallengeManager.Play and hides the panel. The
 * credits button is enabled only while stored credits cover the active challenge's leveled price.
 * Credit changes are sent to gameplay as a signed amount with a colour chosen by its sign.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengePanel : MonoBehaviour
{
	public Button creditsButton;
	public Button practiceButton;
	public Text rewardText;
	public Text priceText;
	public RewardedVideoButton rewardedVideoButton;
	public Text titleText;
	public Text numberText;
	public Text bestLapTimeText;
	public Text bestRaceTimeText;

	private Fade fade;

	#region Properties
	/// <summary>
	/// False when there is no active challenge.
	/// </summary>
	public bool hasCredits
	{
		get
		{
			if (challengeManager.active)
			{
				int credits = PlayerPrefsObject.credits();

				return credits >= challengeManager.active.leveledPrice;
			}

			return false;
		}
	}
	public ChallengeManager challengeManager { get; private set; }
	#endregion

	#region General methods
	public void Init(ChallengeManager challengeManager)
	{
		this.challengeManager = challengeManager;
		fade = GetComponent<Fade>();
	}

	public void Hide(bool fading = false)
	{
		// Refreshes the credits button even on hide, so it reflects the current balance next time.
		creditsButton.interactable = hasCredits;
		if (fading)
			fade.FadeOut();
		else
			GameObjectHelper.Activate(this, false);
	}

	public void Show(bool fading = false)
	{
		if (fading)
			fade.FadeIn();
		else
			GameObjectHelper.Activate(this, true);

		// PreparePanel must run before the leveled reward and price are read below.
		challengeManager.active.PreparePanel();
		creditsButton.interactable = hasCredits;

		// "N0" adds group separators and no decimals, e.g. 12345 becomes "12,345" in an English
		// culture.
		rewardText.text = challengeManager.active.leveledReward.ToString("N0", LocalizationHelper.cultureInfo);
		priceText.text = challengeManager.active.leveledPrice.ToString("N0", LocalizationHelper.cultureInfo);

		SetChallengeRacePanel();

		if (challengeManager.active.type == Challenge.ChallengeType.Race)
		{
			// "D2" pads the one-based number, e.g. index 0 shows as "01".
			titleText.text = LocalizationHelper.GetTermTranslation("CHALLENGE_RACE", I2.Loc.Localize.TermModification.ToTitle, (challengeManager.active.index + 1).ToString("D2"));
			// E.g. index 2 of 5 races shows "3/5".
			numberText.text = string.Format("{0}/{1}", challengeManager.active.index + 1, challengeManager.challengeRaceCount);
		}
		else
		{
			titleText.text = string.Empty;
			numberText.text = string.Empty;
		}
	}
	#endregion

	#region Events
	public void ExitButton_OnClick()
	{
		challengeManager.Exit();
		Hide(true);
	}

	private void DiscountCredits(int value)
	{
		AddCredits(-value);
	}

	public void AddCredits(int value)
	{
		string message = string.Format("{0}, {1}", LocalizationHelper.GetTermTranslation("CHALLENGE", I2.Loc.Localize.TermModification.ToUpperFirst), value);
		// Zero counts as positive for the colour choice.
		challengeManager.gameplay.SetCredits(value, message, value >= 0 ? challengeManager.gameplay.creditsPositiveColor : challengeManager.gameplay.creditsNegativeColor);
	}

	public void CreditsButton_OnClick()
	{
		if (!challengeManager.active)
			return;

		if (!hasCredits)
			return;

		// Credits are deducted before the Compete run starts.
		DiscountCredits(challengeManager.active.leveledPrice);
		PlayChallenge(Challenge.ChallengePlayMode.Compete);
		GAManager.LogEvent("challenge", "credits", challengeManager.active.name.ToLower(), 0);
	}

	public void OnRewardedVideoButtonEvent(RewardedVideoButton button, bool success)
	{
		// Ignores events from other rewarded-video buttons and unsuccessful videos.
		if (button != rewardedVideoButton)
			return;

		if (!success)
			return;

		PlayChallenge(Challenge.ChallengePlayMode.Compete);
		AdManager.LoadIntestitial();
		GAManager.LogEvent("challenge", "rewarded_video", challengeManager.active.name.ToLower(), 0);
	}

	public void PlayButton_OnClick()
	{
		GAManager.LogEvent("challenge", "play", challengeManager.active.name.ToLower(), 0);
		// Starts Compete without deducting credits.
		PlayChallenge(Challenge.ChallengePlayMode.Compete);
	}

	public void PracticeButton_OnClick()
	{
		PlayChallenge(Challenge.ChallengePlayMode.Practice);
		GAManager.LogEvent("challenge", "practice", challengeManager.active.name.ToLower(), 0);
	}
	#endregion

	#region Helper methods
	/// <summary>
	/// Plays the challenge.
	/// </summary>
	/// <param name="playMode">Play mode. Practice won't discount or award credits.</param>
	private void PlayChallenge(Challenge.ChallengePlayMode playMode)
	{
		if (!challengeManager.active)
			return;

		challengeManager.Play(playMode);

		Hide();
	}

	public void ShowAd()
	{
		AdManager.ShowScheduledAd();
	}

	private void SetChallengeRacePanel()
	{
		float bestLapTime = ChallengeRace.historicBestLapTime(challengeManager.active.index);
		// Puts the translated term before the formatted time.
		bestLapTimeText.text = string.Format("{1}{0}", CommonHelper.GetFormattedTimeInMinutes(bestLapTime), LocalizationHelper.GetTermTranslation("LAP_INITIAL", I2.Loc.Localize.TermModification.ToUpper));

		float bestRaceTime = ChallengeRace.historicBestRaceTime(challengeManager.active.index);
		bestRaceTimeText.text = string.Format("{1}{0}", CommonHelper.GetFormattedTimeInMinutes(bestRaceTime), LocalizationHelper.GetTermTranslation("RACE_INITIAL", I2.Loc.Localize.TermModification.ToUpper));
	}

	public void ShowChallengeRaceLeaderboards()
	{
		if (challengeManager.active.type == Challenge.ChallengeType.Race)
		{
			int index = challengeManager.active.index;
			LeaderboardsHelper.GameServicesTryShowLeaderboards_ChallengeRaceBestLap(index);
		}
	}
	#endregion
}
