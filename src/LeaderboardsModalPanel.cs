/*
 * Adds the button listeners once, in Awake. The panel itself only opens and closes. Every
 * leaderboard request goes through LeaderboardsHelper, which starts the games service first if it
 * has not started yet.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The leaderboards panel: the all-boards button shows every board, and button i of
/// challengeRaceButtons shows challenge race i's best-lap board, through LeaderboardsHelper.
/// </summary>
public class LeaderboardsModalPanel : MonoBehaviour {
    public Button allLeaderboardsButton;
    public Button[] challengeRaceButtons;
    public Button closeButton;

    void Awake() {
        if (this.allLeaderboardsButton != null) this.allLeaderboardsButton.onClick.AddListener(this.ShowLeaderboards);
        if (this.closeButton != null) this.closeButton.onClick.AddListener(this.Close);
        if (this.challengeRaceButtons != null) {
            for (int i = 0; i < this.challengeRaceButtons.Length; i++) {
                // Each pass makes a fresh copy of i for its lambda to capture. Capturing i itself
                // would give every button the loop's final value, challengeRaceButtons.Length.
                int index = i;
                if (this.challengeRaceButtons[i] != null) {
                    this.challengeRaceButtons[i].onClick.AddListener(() => this.ShowLeaderboard(index));
                }
            }
        }
    }

    public void Show() {
        GameObjectHelper.Activate(this, true);
    }

    public void Close() {
        GameObjectHelper.Activate(this, false);
    }

    public void ShowLeaderboards() {
        LeaderboardsHelper.ShowLeaderboards();
    }

    /// <summary>
    /// index is 0-based, so index 0 shows the board with id 01.
    /// </summary>
    public void ShowLeaderboard(int index) {
        LeaderboardsHelper.GameServicesTryShowLeaderboards_ChallengeRaceBestLap(index);
    }
}
