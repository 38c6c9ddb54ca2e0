using FluffyUnderware.Curvy;
using UnityEngine;

/// <summary>
/// One driver of a challenge race, player or opponent: its laps, times and position. (Counted
/// with the challenge job; until then it only keeps what it is given.)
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
    public float bestLapTime = float.MaxValue;
    public float raceElapsedTime;
    public float diffLastBestLapTime;
    public float historicBestLapTime = float.MaxValue;
    public float historicBestRaceTime = float.MaxValue;

    public VehicleRaceDriverAI raceDriverAI;
    public CurvySpline track;
    public CurvySpline alternativeTrack;
    public int direction = 1;
    public Rigidbody cachedRigidbody;
    public Transform positionSensor;
    public float gridDistance;

    public void SetDriver(int number, string driverName, bool isPlayer, VehicleRaceDriverAI ai, CurvySpline track, int direction, Rigidbody rigidbody, Transform positionSensor, CurvySpline alternativeTrack, float gridDistance) {
        this.number = number;
        this.driverName = driverName;
        this.isPlayer = isPlayer;
        this.raceDriverAI = ai;
        this.track = track;
        this.direction = direction;
        this.cachedRigidbody = rigidbody;
        this.positionSensor = positionSensor;
        this.alternativeTrack = alternativeTrack;
        this.gridDistance = gridDistance;
    }

    public void SetHistoricRecords(float bestLapTime, float bestRaceTime) {
        this.historicBestLapTime = bestLapTime;
        this.historicBestRaceTime = bestRaceTime;
    }

    public void StartRace() {
    }
}
