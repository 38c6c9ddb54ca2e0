using System;
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs a challenge race: grid, countdown, laps, positions and the end. (The race itself comes
/// with the challenge job; until then it only keeps its drivers.)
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

    public void Init() {
    }

    public void AddDriver(RaceDriver driver) {
        this.raceDrivers.Add(driver);
        if (driver.isPlayer) {
            this.playerRaceDriver = driver;
        }
    }

    public void StartCountdown(int seconds) {
    }
}
