using EVP;
using FluffyUnderware.Curvy;
using UnityEngine;

/// <summary>
/// An opponent's driver in a challenge race: follows the track in the race direction (pure
/// pursuit of a point ahead) at the speed that the bend ahead and the tire grip allow.
/// </summary>
public class VehicleRaceDriverAI : MonoBehaviour {
    public VehicleController controller;
    public CurvySpline spline;
    public int direction = 1;
    public Transform target;
    public bool overrideControllerSetup;
    public float tireFriction = 1f;
    public float forceCurveShape = 0.5f;
    public float lookAhead = 12f;
    public bool driving;

    void Awake() {
        if (this.controller == null) {
            this.controller = this.GetComponent<VehicleController>();
        }
    }

    public void StartAI() {
        if (this.overrideControllerSetup) {
            this.controller.tireFriction = this.tireFriction;
            this.controller.forceCurveShape = this.forceCurveShape;
        }
        this.driving = true;
    }

    public void StopAI() {
        this.driving = false;
        this.controller.throttleInput = this.controller.steerInput = 0f;
        this.controller.brakeInput = 1f;
    }

    void FixedUpdate() {
        if (!this.driving || this.spline == null) {
            return;
        }
        float tf = this.spline.GetNearestPointTF(this.transform.position);
        float step = this.direction * Mathf.Max(this.lookAhead, this.controller.speed) / this.spline.Length;
        Vector3 aim = this.spline.Interpolate(tf + step);
        if (this.target != null) {
            this.target.position = aim;
        }
        Vector3 local = this.transform.InverseTransformPoint(aim);
        float steer = Mathf.Atan(2f * this.controller.wheelbase * local.x / Mathf.Max(1f, local.sqrMagnitude)) * Mathf.Rad2Deg;
        this.controller.steerInput = Mathf.Clamp(steer / this.controller.maxSteerAngle, -1f, 1f);

        // The bend over three look-aheads gives its radius, and the grip the fastest speed round it.
        float bend = Vector3.Angle(this.spline.GetTangent(tf), this.spline.GetTangent(tf + 3f * step)) * Mathf.Deg2Rad;
        float radius = bend > 0.01f ? 3f * Mathf.Abs(step) * this.spline.Length / bend : 1e4f;
        bool fast = this.controller.speed > 0.9f * Mathf.Sqrt(this.controller.tireFriction * 9.81f * radius);
        this.controller.throttleInput = fast ? 0f : 1f;
        this.controller.brakeInput = fast ? 0.3f : 0f;
    }
}
