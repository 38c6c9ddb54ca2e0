/*
 * Drives a race heads-up display from one player's RaceDriver and the RaceController's events.
 * SetRaceController must run first: it stores both objects, fills the static texts and subscribes
 * OnRaceStart, OnRaceEnd, OnRaceStartLap and OnCountdown, which then update the lap counter and
 * the message text. Update polls the driver every frame for race time, lap time, position and the
 * lap-time arrows, and rewrites the position text only when the position changes. OnEnable hides
 * the hideControls after recording their active states, and OnDisable restores those states.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaceHUD : MonoBehaviour
{
    public Text raceLapsText;
    public Text raceElapsedLapsText;
    public Text raceTimeText;
    public Text playerPositionText;
    public Text lapTimeText;
    public Text playerElapsedLapsText;
    public Image lapTimeUpImage;
    public Image lapTimeDownImage;
    public Text messageText;
    public Text finalRewardText;
    public RectTransform[] hideControls;

    private RaceController raceController;
    private RaceDriver playerRaceDriver;

    private int lastPlayerPosition;
    private int lastPlayerLap;

    /// <summary>
    /// One entry per hideControls element, holding that element's active state from the last
    /// OnEnable so that OnDisable can put it back.
    /// </summary>
    private bool[] defaultStateHideControls;
    /// <summary>
    /// Localized, upper-cased lap prefix fetched in SetRaceController and placed before every lap
    /// number.
    /// </summary>
    private string lapInitial;

    void OnEnable()
    {
        if (defaultStateHideControls == null)
        {
            defaultStateHideControls = new bool[hideControls.Length];
        }
        for (int i = 0; i < hideControls.Length; ++i)
        {
            // The state is recorded before hiding; reading it after Activate would store false,
            // and OnDisable could not bring visible controls back.
            defaultStateHideControls[i] = hideControls[i].gameObject.activeSelf;
            GameObjectHelper.Activate(hideControls[i], false);
        }
        GameObjectHelper.Activate(finalRewardText, false);
        GameObjectHelper.Activate(lapTimeUpImage, false);
        GameObjectHelper.Activate(lapTimeDownImage, false);
        // Unity UI draws the first sibling first, so the HUD sits behind its sibling elements.
        transform.SetAsFirstSibling();
    }

    void OnDisable()
    {
        if (defaultStateHideControls == null)
        {
            defaultStateHideControls = new bool[hideControls.Length];
        }
        for (int i = 0; i < hideControls.Length; ++i)
        {
            GameObjectHelper.Activate(hideControls[i], defaultStateHideControls[i]);
        }
    }

    void Update()
    {
        // This reads playerRaceDriver, so SetRaceController must have run before the first Update.
        raceTimeText.text = string.Format("T{0}", CommonHelper.GetFormattedTimeInMinutes(playerRaceDriver.raceElapsedTime));
        // While racing, the running lap time shows; once the driver has finished, the best lap
        // time is shown instead.
        if (playerRaceDriver.driverState != RaceDriver.DriverState.Finish)
        {
            lapTimeText.text = string.Format("T{0}", CommonHelper.GetFormattedTimeInMinutes(playerRaceDriver.lapTime));
        }
        else
        {
            lapTimeText.text = string.Format("T{0}", CommonHelper.GetFormattedTimeInMinutes(playerRaceDriver.bestLapTime));
        }
        // The text is rewritten only on change, and D2 pads the number, so position 3 shows as
        // P03; after the finish, finalPosition is shown rather than the live position.
        if (lastPlayerPosition != playerRaceDriver.position)
        {
            if (playerRaceDriver.driverState != RaceDriver.DriverState.Finish)
            {
                playerPositionText.text = string.Format("P{0:D2}", playerRaceDriver.position);
            }
            else
            {
                playerPositionText.text = string.Format("P{0:D2}", playerRaceDriver.finalPosition);
            }
            lastPlayerPosition = playerRaceDriver.position;
        }
        if (lastPlayerLap != playerRaceDriver.lap)
        {
            playerElapsedLapsText.text = string.Format("|{0}{1:D2}", lapInitial, playerRaceDriver.lap);
            // Arrows appear only from lap 3 on: a negative diffLastBestLapTime shows the up image,
            // zero or positive shows the down image, and laps 1 and 2 hide both.
            if (playerRaceDriver.lap > 2)
            {
                if (playerRaceDriver.diffLastBestLapTime < 0f)
                {
                    GameObjectHelper.Activate(lapTimeUpImage, true);
                    GameObjectHelper.Activate(lapTimeDownImage, false);
                }
                else
                {
                    GameObjectHelper.Activate(lapTimeUpImage, false);
                    GameObjectHelper.Activate(lapTimeDownImage, true);
                }
            }
            else
            {
                GameObjectHelper.Activate(lapTimeUpImage, false);
                GameObjectHelper.Activate(lapTimeDownImage, false);
            }
        }
    }

    public void SetRaceController(RaceController raceController, RaceDriver playerRaceDriver)
    {
        this.raceController = raceController;
        lapInitial = LocalizationHelper.GetTermTranslation("LAP_INITIAL", I2.Loc.Localize.TermModification.ToUpper);
        // A lap count of int.MaxValue shows |-- instead of a number; 5 laps shows |05.
        raceLapsText.text = raceController.laps != int.MaxValue ? string.Format("|{0:D2}", raceController.laps) : "|--";
        raceElapsedLapsText.text = lapInitial + "00";
        raceTimeText.text = CommonHelper.GetFormattedTimeInMinutes(0f);
        playerPositionText.text = "P00";
        lapTimeText.text = CommonHelper.GetFormattedTimeInMinutes(0f);

        // A gridPosition of 0 shows as P01, and lastPlayerPosition gets the same value so Update
        // leaves the text alone until the position changes.
        playerPositionText.text = string.Format("P{0:D2}", playerRaceDriver.gridPosition + 1);
        playerElapsedLapsText.text = string.Format("|{0}{1:D2}", lapInitial, playerRaceDriver.lap);
        lastPlayerPosition = playerRaceDriver.gridPosition + 1;
        lastPlayerLap = playerRaceDriver.lap;
        this.playerRaceDriver = playerRaceDriver;
        this.raceController.onRaceStart.AddListener(OnRaceStart);
        this.raceController.onRaceEnd.AddListener(OnRaceEnd);
        this.raceController.onRaceStartLap.AddListener(OnRaceStartLap);
        this.raceController.onCountdown.AddListener(OnCountdown);
        messageText.text = string.Empty;
    }

    private void OnCountdown(int remaining, int total)
    {
        // remaining values 4, 3 and 2 show 3, 2 and 1; values 1 and 0 keep the last text; any
        // other value, such as 5, clears it.
        switch (remaining)
        {
            case 4:
                messageText.text = "3";
                break;
            case 3:
                messageText.text = "2";
                break;
            case 2:
                messageText.text = "1";
                break;
            case 1:
            case 0:
                break;
            default:
                messageText.text = string.Empty;
                break;
        }
    }

    private void OnRaceStart()
    {
        raceElapsedLapsText.text = string.Format("{0}00", lapInitial);
        raceTimeText.text = string.Format("T{0}", CommonHelper.GetFormattedTimeInMinutes(0f));
        messageText.text = string.Empty;
    }

    private System.Collections.IEnumerator BlankMessageTextCoroutine()
    {
        yield return new WaitForSeconds(5f);
        messageText.text = string.Empty;
    }

    private void OnRaceStartLap()
    {
        // The lap is clamped so that going past the final lap still shows the total: currentLap 6
        // with 5 laps shows 05.
        raceElapsedLapsText.text = string.Format("{0}{1:D2}", lapInitial, (raceController.currentLap <= raceController.laps ? raceController.currentLap : raceController.laps));
    }

    private void OnRaceEnd()
    {
        messageText.text = LocalizationHelper.GetTermTranslation("FINISHED_RACE", I2.Loc.Localize.TermModification.ToTitle);
    }

    private System.Collections.IEnumerator ShowLapTimeResult()
    {
        yield return new WaitForSeconds(5f);
    }

    public void SetFinalRewardText(int earned)
    {
        // N0 with the localization culture adds group separators and drops decimals, so 12345
        // becomes 12,345 under a comma-grouping culture; OnEnable hides this text until this
        // method is called.
        finalRewardText.text = LocalizationHelper.GetTermTranslation("YOU_HAVE_EARNED", I2.Loc.Localize.TermModification.ToUpperFirst, earned.ToString("N0", LocalizationHelper.cultureInfo));
        GameObjectHelper.Activate(finalRewardText, true);
    }
}
