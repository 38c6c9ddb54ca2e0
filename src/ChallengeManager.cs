/*
 * Coordinates the challenges in the world. Init numbers the race challenges, initializes them and
 * places their map markers. Trigger enter and exit show or hide the panel, and a small state value
 * keeps the panel from reopening while a challenge is running. Play saves the player car's pose,
 * hides the other challenges and starts the active one. Exit applies earned credits, clears the
 * active challenge and brings everything back.
 */
using System.Linq;
using UnityEngine;

public class ChallengeManager : MonoBehaviour
{
	#region Nested Types
	private enum ChallengeState
	{
		None,
		ShowingPanel,
		PlayingChallenge
	}
	#endregion

	#region Accessors
	public int challengeRaceCount { get { return _challengeRaceCount; } }
	public Challenge active { get; private set; }
	public Gameplay gameplay { get; private set; }
	#endregion

	#region Public fields
	public ChallengePanel panel;
	public Challenge[] challenges;
	public ChallengeLoadingPanel loadingPanel;
	public RectTransform challengeRaceMarkerPrefab;
	#endregion

	#region Private fields
	private int _challengeRaceCount;
	private ChallengeState challengeState;
	private Vector3 lastPosition;
	private Quaternion lastRotation;
	#endregion

	#region Engine methods
	void Awake()
	{
		loadingPanel.Close();
	}

	void OnDestroy()
	{
		if (panel)
			Destroy(panel.gameObject);
	}

	#endregion

	#region Public methods
	public void Init(Gameplay gameplay)
	{
		panel.Init(this);
		panel.Hide();
		// Indices run over race challenges only, in array order, e.g. two races get 0 and 1.
		_challengeRaceCount = challenges.Count(c => c.type == Challenge.ChallengeType.Race);
		Challenge[] challengeRaces = challenges.Where(c => c.type == Challenge.ChallengeType.Race).ToArray();

		this.gameplay = gameplay;
		challengeState = ChallengeState.None;

		for (int i = 0; i < _challengeRaceCount; i++)
		{
			challengeRaces[i].index = i;
			challengeRaces[i].Init(this, gameplay);

			if (challengeRaces[i].mapMarker != null)
				challengeRaces[i].mapMarker.IntantiateMarker(challengeRaceMarkerPrefab, gameplay.map, true);

		}
	}

	public void TriggerChallengeEnter(ChallengeTrigger trigger)
	{
		// While a challenge is running, entering another trigger is ignored.
		if (challengeState == ChallengeState.PlayingChallenge)
			return;

		challengeState = ChallengeState.ShowingPanel;

		active = trigger.challenge;

		panel.Show(true);
	}

	public void TriggerChallengeExit(ChallengeTrigger trigger)
	{
		challengeState = ChallengeState.None;

		active = null;

		panel.Hide(true);
	}

	public void Play(Challenge.ChallengePlayMode playMode)
	{
		// The saved pose is restored by RestoreInitialCarState when the challenge exits.
		lastPosition = gameplay.playerCar.transform.position;
		lastRotation = gameplay.playerCar.transform.rotation;

		// Other challenges are deactivated; the active one stays active but its marker is hidden
		// too.
		ActivateChallenges(active, false);

		active.Play(playMode);

		challengeState = ChallengeState.PlayingChallenge;

		AdManager.HideOrDestroyBanner();
	}

	public void Exit()
	{
		active.Exit();

		// Practice never changes credits; Compete adds them only when the challenge set
		// updateCredits.
		if (active.playMode == Challenge.ChallengePlayMode.Compete)
		{
			if(active.updateCredits)
				panel.AddCredits(active.earnedCredits);
		}


		// Clears active, so this runs after everything that reads it above and before
		// ActivateChallenges, which gets the challenge as a parameter.
		TriggerChallengeExit(active.trigger);

		ActivateChallenges(active, true);

		AdManager.LoadOrShowBanner();

		panel.ShowAd();
	}

	public void RestoreInitialCarState()
	{
		gameplay.playerCar.ResetCar(lastPosition, lastRotation);
	}
	#endregion

	#region Helper methods
	private void ActivateChallenges(Challenge active, bool value)
	{
		for (int i = 0; i < challenges.Length; i++)
		{
			if (challenges[i] != active)
				GameObjectHelper.Activate(challenges[i], value);

			if (value)
				challenges[i].mapMarker.Show();
			else
				challenges[i].mapMarker.Hide();
		}
	}
	#endregion
}
