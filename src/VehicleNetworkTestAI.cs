using EVP;
using FluffyUnderware.Curvy;
using UnityEngine;

/// <summary>
/// Drives the player's network car along a spline, to test multiplayer sync. (Driving comes with
/// the multiplayer job.)
/// </summary>
public class VehicleNetworkTestAI : MonoBehaviour {
    public enum State {
        Idle,
        FollowSpline,
    }

    public VehicleController controller;
    public State ntTestState = State.Idle;
    public Transform target;
    public CurvySpline spline;
    public bool overrideControllerSetup;
    public float tireFriction = 1f;
    public float forceCurveShape = 0.5f;

    void Awake() {
        if (this.controller == null) {
            this.controller = this.GetComponent<VehicleController>();
        }
    }

    public void StartAI() {
    }

    public void StopAI() {
    }
}
