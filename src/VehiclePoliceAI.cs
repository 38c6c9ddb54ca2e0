using EVP;
using FluffyUnderware.Curvy;
using UnityEngine;

/// <summary>
/// A police car's driver: patrols its circuit at patrolSpeed, steering to a point lookAhead metres
/// further along the spline; in a chase drives at the target and slows to a stop beside it.
/// </summary>
public class VehiclePoliceAI : MonoBehaviour {
    public enum State {
        Patrol,
        Chase,
        Stop,
    }

    public VehicleController controller;
    public State policeState = State.Patrol;
    public CurvySpline patrolCircuit;
    public Transform target;
    public bool overrideControllerSetup = true;
    public float tireFriction = 1f;
    public float forceCurveShape = 0.5f;
    public float patrolSpeed = 12f, lookAhead = 10f, sightRange = 60f, stopDistance = 6f;

    private bool started;

    void Awake() {
        if (this.controller == null) {
            this.controller = this.GetComponent<VehicleController>();
        }
    }

    public void StartAI() {
        this.started = true;
        if (this.overrideControllerSetup) {
            this.controller.tireFriction = this.tireFriction;
            this.controller.forceCurveShape = this.forceCurveShape;
        }
    }

    /// <summary>
    /// The target within sightRange with no Building between the two cars.
    /// </summary>
    public bool CanSeeTarget() {
        if (this.target == null) {
            return false;
        }
        Vector3 eye = this.transform.position + Vector3.up;
        Vector3 toTarget = this.target.position + Vector3.up - eye;
        float distance = toTarget.magnitude;
        RaycastHit hit;
        return distance <= this.sightRange && !Physics.Raycast(new Ray(eye, toTarget), out hit, distance, LayerMask.GetMask("Building"));
    }

    public void StartChase() {
        this.policeState = State.Chase;
    }

    public void EndChase() {
        this.policeState = State.Patrol;
    }

    void FixedUpdate() {
        if (!this.started || this.controller == null) {
            return;
        }
        if (this.policeState == State.Patrol && this.patrolCircuit != null) {
            this.Drive(this.patrolCircuit.PointAhead(this.transform.position, this.lookAhead), this.patrolSpeed);
        } else if (this.policeState == State.Chase && this.target != null) {
            // Aims at the target's side that this car is on; the speed falls to 0 at stopDistance and is
            // capped so that braking at half the car's deceleration (the brake ramps in) still stops it there.
            // The top speed grows with the level's force curve shape (0.5 to 1 of the car's).
            float side = Vector3.Dot(this.transform.position - this.target.position, this.target.right) < 0 ? -3f : 3f;
            Vector3 point = this.target.position + this.target.right * side;
            float gap = Vector3.Distance(this.transform.position, point) - this.stopDistance;
            float decel = 0.5f * Mathf.Min(this.controller.maxBrakeForce / this.controller.cachedRigidbody.mass, this.controller.tireFriction * 9.81f);
            this.Drive(point, Mathf.Clamp(Mathf.Min(gap * 2f, Mathf.Sqrt(2f * decel * Mathf.Max(gap, 0f))), 0f, this.controller.maxSpeedForward * this.forceCurveShape));
        } else {
            this.Drive(this.transform.position + this.transform.forward, 0f);
        }
    }

    private void Drive(Vector3 point, float speed) {
        this.controller.steerInput = MathHelper.SteerTowards(this.transform, point, this.controller.maxSteerAngle);
        float v = this.controller.speed;
        this.controller.throttleInput = Mathf.Clamp01((speed - v) * 0.5f);
        this.controller.brakeInput = Mathf.Clamp01((v - speed) * 0.5f);
    }
}
