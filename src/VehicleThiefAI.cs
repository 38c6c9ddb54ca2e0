using System;
using EVP;
using FluffyUnderware.Curvy;
using UnityEngine;

/// <summary>
/// The thief's driver: drives the main spline looking for police, then flees once rammed. (Driving
/// comes with the police-mode job; until then the methods only keep the state.)
/// </summary>
public class VehicleThiefAI : MonoBehaviour {
    public enum State {
        FindPolice,
        Escaping,
        Stop,
    }

    public VehicleController controller;
    public State thiefState = State.FindPolice;
    public Transform target;
    public CurvySpline spline;
    public float height = 1.5f;
    public float antiRoll = 0.3f;
    public bool overrideControllerSetup = true;
    public float tireFriction = 1f;
    public float forceCurveShape = 0.5f;

    /// <summary>
    /// (relative speed, true on first contact / false while the contact stays)
    /// </summary>
    public event Action<float, bool> onCollision;

    public void SetThiefState(State state) {
        this.thiefState = state;
    }

    void Awake() {
        if (this.controller == null) {
            this.controller = this.GetComponent<VehicleController>();
        }
    }

    public void StartAI() {
    }
}
