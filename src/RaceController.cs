using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs a challenge race: grid, countdown, laps counted by the splits in order (splits[0] is the
/// start line), live positions by progress along the track, and the end once every driver is in.
/// </summary>
public class RaceController : MonoBehaviour {
    public enum RaceState {
        None,
        Init,
        Countdown,
        Race,
        Finish,
    }

    [Serializable]
    public class CountdownEvent : UnityEvent<int, int> {
    }

    [Serializable]
    public class RaceDriverEvent : UnityEvent<RaceDriver> {
    }

    public RaceState raceState = RaceState.None;
    public int laps = 3;
    public int currentLap;
    public int direction = 1;
    public float gridDistance = 8f;
    public CurvySpline track;
    public CurvySpline alternativeTrack;
    public RaceTrackGridPosition[] gridPositions;
    public RaceTrackSplit[] splits;

    [NonSerialized]
    public RaceDriver playerRaceDriver;
    [NonSerialized]
    public List<RaceDriver> raceDrivers = new List<RaceDriver>();
    [NonSerialized]
    public Coroutine countdownCoroutine;

    public UnityEvent onInit = new UnityEvent();
    public CountdownEvent onCountdown = new CountdownEvent();
    public UnityEvent onRaceStart = new UnityEvent();
    public UnityEvent onRaceEnd = new UnityEvent();
    public UnityEvent onRaceStartLap = new UnityEvent();
    public RaceDriverEvent onDriverRaceEnd = new RaceDriverEvent();

    private int finishedDrivers;
    private float startTF;

    void Awake() {
        foreach (RaceTrackSplit split in this.splits) {
            split.onEnter.AddListener(this.OnSplitEnter);
        }
    }

    /// <summary>
    /// Puts every driver on its grid slot, facing the race direction, ready to start.
    /// </summary>
    public void Init() {
        this.raceState = RaceState.Init;
        this.currentLap = 0;
        this.finishedDrivers = 0;
        int n = this.splits.Length;
        for (int i = 0; i < n; i++) {
            this.splits[i].next = this.splits[(i + this.direction + n) % n];
        }
        this.startTF = this.track.GetNearestPointTF(this.splits[0].transform.position);

        foreach (RaceDriver driver in this.raceDrivers) {
            Vector3 slot = this.gridPositions[driver.gridPosition].transform.position;
            driver.cachedRigidbody.velocity = Vector3.zero;
            driver.cachedRigidbody.angularVelocity = Vector3.zero;
            driver.transform.position = slot;
            driver.transform.rotation = Quaternion.LookRotation(this.track.GetTangent(this.track.GetNearestPointTF(slot)) * this.direction);
            driver.Ready(this.splits[0]);
        }
        this.onInit.Invoke();
    }

    public void AddDriver(RaceDriver driver) {
        this.raceDrivers.Add(driver);
        if (driver.isPlayer) {
            this.playerRaceDriver = driver;
        }
    }

    public void StartCountdown(int seconds) {
        this.raceState = RaceState.Countdown;
        this.countdownCoroutine = this.StartCoroutine(this.Countdown(seconds));
    }

    private IEnumerator Countdown(int seconds) {
        for (int remaining = seconds; remaining > 0; remaining--) {
            this.onCountdown.Invoke(remaining, seconds);
            yield return new WaitForSeconds(1f);
        }
        this.onCountdown.Invoke(0, seconds);
        this.countdownCoroutine = null;
        this.raceState = RaceState.Race;
        this.onRaceStart.Invoke();
    }

    /// <summary>
    /// A split counts only when it is the driver's next one; the start line ends a lap and starts
    /// the next, or finishes the driver after the last lap.
    /// </summary>
    public void OnSplitEnter(RaceDriver driver, RaceTrackSplit split) {
        if (this.raceState != RaceState.Race || driver.driverState != RaceDriver.DriverState.Race || split != driver.nextSplit) {
            return;
        }
        driver.nextSplit = split.next;
        if (split != this.splits[0]) {
            return;
        }
        if (driver.lap > 0) {
            driver.EndLap();
        }
        if (driver.lap >= this.laps) {
            this.Finish(driver);
            return;
        }
        driver.lap++;
        driver.lapTime = 0f;
        if (driver.lap > this.currentLap) {
            this.currentLap = driver.lap;
            this.onRaceStartLap.Invoke();
        }
    }

    private void Finish(RaceDriver driver) {
        driver.driverState = RaceDriver.DriverState.Finish;
        driver.finalPosition = driver.position = ++this.finishedDrivers;
        driver.historicBestRaceTime = Mathf.Min(driver.historicBestRaceTime, driver.raceElapsedTime);
        if (driver.raceDriverAI != null) {
            driver.raceDriverAI.StopAI();
        }
        this.onDriverRaceEnd.Invoke(driver);
        if (this.finishedDrivers == this.raceDrivers.Count) {
            this.raceState = RaceState.Finish;
            this.onRaceEnd.Invoke();
        }
    }

    /// <summary>
    /// Live positions: finished drivers by their final position, then the others by laps plus the
    /// share of the lap driven since the start line.
    /// </summary>
    void Update() {
        if (this.raceState != RaceState.Race) {
            return;
        }
        foreach (RaceDriver driver in this.raceDrivers) {
            if (driver.driverState != RaceDriver.DriverState.Race) {
                continue;
            }
            float f = Mathf.Repeat((this.track.GetNearestPointTF(driver.positionSensor.position) - this.startTF) * this.direction, 1f);
            // Just past the line (its trigger reached before the sensor) still counts as the lap's start.
            if (f > 0.5f && driver.nextSplit == this.splits[0].next && this.splits.Length > 1) {
                f = 0f;
            }
            driver.progress = driver.lap + f;
        }
        int position = 1;
        foreach (RaceDriver driver in this.raceDrivers.OrderBy(d => d.finalPosition > 0 ? d.finalPosition - 1e6f : -d.progress).ToList()) {
            driver.position = position++;
        }
    }
}
