/*
 * Lights three rows of starting lights during the race countdown. Start switches every row off and
 * subscribes to the RaceController's onInit and onCountdown. onInit switches the rows off again,
 * and each countdown step lights one more row until zero or an unlisted value turns all of them
 * off.
 */
using UnityEngine;

public class RaceSemaphore : MonoBehaviour
{
    public RaceController raceController;
    public GameObject[] firstLightsRow;
    public GameObject[] secondLightsRow;
    public GameObject[] thirdLightsRow;

    void Start()
    {
        TurnOnOffRow(firstLightsRow, false);
        TurnOnOffRow(secondLightsRow, false);
        TurnOnOffRow(thirdLightsRow, false);
        raceController.onInit.AddListener(OnInit);
        raceController.onCountdown.AddListener(OnCountdown);
    }

    private void OnInit()
    {
        TurnOnOffRow(firstLightsRow, false);
        TurnOnOffRow(secondLightsRow, false);
        TurnOnOffRow(thirdLightsRow, false);
    }

    private void OnCountdown(int remaining, int total)
    {
        // remaining values 4, 3 and 2 light rows one, two and three in turn; values 5 and 1 change
        // nothing, so all three rows stay lit at 1.
        switch (remaining)
        {
            case 5:
                break;
            case 4:
                TurnOnOffRow(firstLightsRow, true);
                break;
            case 3:
                TurnOnOffRow(secondLightsRow, true);
                break;
            case 2:
                TurnOnOffRow(thirdLightsRow, true);
                break;
            case 1:
                break;
            case 0:
            default:
                TurnOnOffRow(firstLightsRow, false);
                TurnOnOffRow(secondLightsRow, false);
                TurnOnOffRow(thirdLightsRow, false);
                break;
        }
    }

    void TurnOnOffRow(GameObject[] row, bool value)
    {
        for (int i = 0; i < row.Length; ++i)
        {
            // Objects already in the wanted state are skipped.
            if (row[i].activeSelf != value)
            {
                row[i].SetActive(value);
            }
        }
    }
}
