using System;
using EVP;
using FluffyUnderware.Curvy;
using UnityEngine;

/// <summary>
/// The thief's driver: cruises along the spline looking for police, then, once rammed, flees along
/// it away from its target, faster. It steers toward a point lookAhead metres ahead on the spline.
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
    public float cruiseSpeed = 10f, escapeSpeed = 20f, lookAhead = 12f;

    /// <summary>
    /// (relative speed, true on first contact / false while the contact stays)
    /// </summary>
    public event Action<float, bool> onCollision;

    private int direction = 1;
    private bool started;

    public void SetThiefState(State state) {
        this.thiefState = state;
        // Flees the way along the spline that leads away from the target.
        if (state == State.Escaping && this.spline != null && this.target != null) {
            this.direction = this.DirectionOf(this.transform.position - this.target.position);
        }
    }

    void Awake() {
        if (this.controller == null) {
            this.controller = this.GetComponent<VehicleController>();
        }
    }

    public void StartAI() {
        this.started = true;
        if (this.spline != null) {
            this.direction = this.DirectionOf(this.transform.forward);
        }
    }

    private int DirectionOf(Vector3 heading) {
        float tf = this.spline.GetNearestPointTF(this.transform.position);
        return Vector3.Dot(this.spline.GetTangent(tf), heading) >= 0 ? 1 : -1;
    }

    void FixedUpdate() {
        if (!this.started || this.controller == null || this.spline == null) {
            return;
        }
        if (this.overrideControllerSetup) {
            this.controller.tireFriction = this.tireFriction;
            this.controller.forceCurveShape = this.forceCurveShape;
        }
        if (this.thiefState == State.Stop) {
            this.controller.throttleInput = 0;
            this.controller.brakeInput = 1;
            return;
        }

        float length = Mathf.Max(1f, this.spline.Length);
        float tf = this.spline.GetNearestPointTF(this.transform.position);
        // An open spline is driven back the other way from its ends.
        if (!this.spline.Closed && ((tf >= 1f && this.direction > 0) || (tf <= 0f && this.direction < 0))) {
            this.direction = -this.direction;
        }
        float steer = MathHelper.SteerTowards(this.transform, this.spline.Interpolate(tf + this.direction * this.lookAhead / length), this.controller.maxSteerAngle);
        float speed = (this.thiefState == State.Escaping ? this.escapeSpeed : this.cruiseSpeed) * (1f - 0.5f * Mathf.Abs(steer));
        this.controller.steerInput = steer;
        this.controller.throttleInput = this.controller.speed < speed ? 1f : 0f;
        this.controller.brakeInput = this.controller.speed > speed + 2f ? 1f : 0f;
    }

    void OnCollisionEnter(Collision collision) {
        this.RaiseCollision(collision, true);
    }

    void OnCollisionStay(Collision collision) {
        this.RaiseCollision(collision, false);
    }

    private void RaiseCollision(Collision collision, bool entered) {
        if (this.onCollision != null && collision.gameObject.GetComponent<Car>() != null) {
            this.onCollision(collision.relativeVelocity.magnitude, entered);
        }
    }
}
