/*
 * Holds one driver's race state and timing, fed mostly by RaceController: its Init calls Ready
 * with the start split, StartRace switches to Race so Update starts adding time, and its
 * OnSplitEnter moves nextSplit on, calls EndLap and raises lap. RaceController's Update writes
 * progress and position, and its Finish sets finalPosition and the historic race time.
 */
using System;
using FluffyUnderware.Curvy;
using UnityEngine;

/// <summary>
/// One driver of a challenge race, player or opponent: its laps, times and position. lap is the
/// lap being driven (0 until the start line is first crossed).
/// </summary>
public class RaceDriver : MonoBehaviour {
    public enum DriverState {
        None,
        Ready,
        Race,
        Finish,
    }

    public DriverState driverState = DriverState.None;
    public int number;
    public string driverName;
    public bool isPlayer;
    public int position;
    public int finalPosition;
    public int gridPosition;
    public int lap;
    public float lapTime;
    /// <summary>
    /// float.MaxValue stands for no lap closed yet, which EndLap reads to give a difference of 0 on
    /// the first lap.
    /// </summary>
    public float bestLapTime = float.MaxValue;
    public float raceElapsedTime;
    public float diffLastBestLapTime;
    public float historicBestLapTime = float.MaxValue;
    public float historicBestRaceTime = float.MaxValue;
    /// <summary>
    /// Laps plus the fraction of the current lap (for example 2.25), written by RaceController and
    /// used to rank drivers still racing.
    /// </summary>
    public float progress;

    public VehicleRaceDriverAI raceDriverAI;
    public CurvySpline track;
    public CurvySpline alternativeTrack;
    public int direction = 1;
    public Rigidbody cachedRigidbody;
    public Transform positionSensor;
    public float gridDistance;

    /// <summary>
    /// RaceController counts a split only when it equals this one, so splits entered out of order
    /// are ignored.
    /// </summary>
    [NonSerialized]
    public RaceTrackSplit nextSplit;

    /// <summary>
    /// Driver number n starts from grid slot n - 1.
    /// </summary>
    public void SetDriver(int number, string driverName, bool isPlayer, VehicleRaceDriverAI ai, CurvySpline track, int direction, Rigidbody rigidbody, Transform positionSensor, CurvySpline alternativeTrack, float gridDistance) {
        this.number = number;
        this.driverName = driverName;
        this.isPlayer = isPlayer;
        this.raceDriverAI = ai;
        this.track = track;
        this.direction = direction;
        this.cachedRigidbody = rigidbody;
        // Falls back to the driver's own transform so RaceController's nearest-point lookup always
        // has a position to read.
        this.positionSensor = positionSensor != null ? positionSensor : this.transform;
        this.alternativeTrack = alternativeTrack;
        this.gridDistance = gridDistance;
        this.gridPosition = number - 1;
        this.position = number;
    }

    public void SetHistoricRecords(float bestLapTime, float bestRaceTime) {
        this.historicBestLapTime = bestLapTime;
        this.historicBestRaceTime = bestRaceTime;
    }

    public void Ready(RaceTrackSplit firstSplit) {
        this.driverState = DriverState.Ready;
        this.nextSplit = firstSplit;
        // finalPosition must return to 0, since RaceController ranks any driver with a
        // finalPosition above 0 ahead as finished.
        this.lap = this.finalPosition = 0;
        this.lapTime = this.raceElapsedTime = this.diffLastBestLapTime = this.progress = 0f;
        this.bestLapTime = float.MaxValue;
        // Grid slot 2 gives position 3, the standing shown before progress takes over.
        this.position = this.gridPosition + 1;
    }

    public void StartRace() {
        this.driverState = DriverState.Race;
        if (this.raceDriverAI != null) {
            // The AI gets the spline and direction before starting, so it follows this race's
            // track.
            this.raceDriverAI.spline = this.track;
            this.raceDriverAI.direction = this.direction;
            this.raceDriverAI.StartAI();
        }
    }

    /// <summary>
    /// Closes the lap: its difference to the best lap so far (0 for the first), then the records.
    /// </summary>
    public void EndLap() {
        // With a best of 61.0 and a lap of 59.5, the difference is -1.5 and the best becomes 59.5.
        this.diffLastBestLapTime = this.bestLapTime < float.MaxValue ? this.lapTime - this.bestLapTime : 0f;
        this.bestLapTime = Mathf.Min(this.bestLapTime, this.lapTime);
        this.historicBestLapTime = Mathf.Min(this.historicBestLapTime, this.lapTime);
    }

    /// <summary>
    /// Time accrues only while racing, so the countdown and the time after finishing are not
    /// counted.
    /// </summary>
    void Update() {
        if (this.driverState == DriverState.Race) {
            this.raceElapsedTime += Time.deltaTime;
            this.lapTime += Time.deltaTime;
        }
    }
}
