/*
 * Drives the car along a spline once StartAI has run, the state is FollowSpline and both the
 * controller and the spline are set. Each physics step steers toward a point ahead and switches
 * the throttle on or off against a speed that drops with steering. StopAI clears the inputs.
 */
using EVP;
using FluffyUnderware.Curvy;
using UnityEngine;

/// <summary>
/// Drives the player's network car along a spline, to test multiplayer sync.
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

    public float cruiseSpeed = 12f, lookAhead = 10f;

    private bool started;

    public void StartAI() {
        this.started = true;
    }

    public void StopAI() {
        this.started = false;
        if (this.controller != null) {
            // Zeroes the inputs so the car does not keep the last commands after the AI stops.
            this.controller.throttleInput = 0;
            this.controller.steerInput = 0;
            this.controller.brakeInput = 0;
        }
    }

    void FixedUpdate() {
        if (!this.started || this.ntTestState != State.FollowSpline || this.controller == null || this.spline == null) {
            return;
        }
        // Reapplied on every physics step while following, so the controller cannot drift back to
        // other tyre values.
        if (this.overrideControllerSetup) {
            this.controller.tireFriction = this.tireFriction;
            this.controller.forceCurveShape = this.forceCurveShape;
        }
        // Steers toward the spline point lookAhead metres past the nearest one, at cruise speed.
        Vector3 point = this.spline.PointAhead(this.transform.position, this.lookAhead);
        float steer = MathHelper.SteerTowards(this.transform, point, this.controller.maxSteerAngle);
        this.controller.steerInput = steer;
        // With cruiseSpeed 12 and steer 0.5, the target is 12 × 0.75 = 9; at full steer it is 6.
        // Below the target the throttle is full, otherwise the car coasts, since brake stays 0.
        this.controller.throttleInput = this.controller.speed < this.cruiseSpeed * (1f - 0.5f * Mathf.Abs(steer)) ? 1f : 0f;
        this.controller.brakeInput = 0;
    }
}
