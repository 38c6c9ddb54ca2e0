// Stand-in for Edy's Vehicle Physics' VehicleController: a plain kinematic car that drives its Rigidbody.
using UnityEngine;

namespace EVP
{
    [RequireComponent(typeof(Rigidbody))]
    public class VehicleController : MonoBehaviour
    {
        public float steerInput, throttleInput, brakeInput, handbrakeInput; // -1..1, -1..1 (<0 reverse), 0..1, 0..1
        public Transform centerOfMass;
        public float maxSpeedForward = 50f, maxSpeedReverse = 15f; // m/s
        public float maxDriveForce = 5000f, maxBrakeForce = 10000f; // N
        public float maxSteerAngle = 35f, wheelbase = 2.5f, rollingDrag = 0.5f; // deg, m, m/s² when coasting
        public float tireFriction = 1f; // scales the grip
        // Setup the game writes; kept as set.
        public float forceCurveShape = 0.5f;
        public bool tractionControl, brakeAssist, steeringLimit, steeringAssist;
        public float tractionControlRatio = 1f, brakeAssistRatio = 0.5f, steeringLimitRatio = 0.5f, steeringAssistRatio = 0.5f;

        Rigidbody rb;
        public Rigidbody cachedRigidbody { get { if (rb == null) rb = GetComponent<Rigidbody>(); return rb; } }
        // Forward speed in m/s (negative when reversing).
        public float speed { get { var r = cachedRigidbody; return r != null ? Vector3.Dot(r.velocity, transform.forward) : 0f; } }

        void FixedUpdate()
        {
            Rigidbody r = cachedRigidbody;
            if (r == null) return;
            float dt = Time.fixedDeltaTime, grip = Mathf.Max(0.05f, tireFriction) * 9.81f, mass = Mathf.Max(r.mass, 0.001f);
            float throttle = Mathf.Clamp(throttleInput, -1f, 1f), v = Vector3.Dot(r.velocity, transform.forward);
            // Drive: at most half the grip (driven axle), none past top speed.
            if (!((throttle > 0 && v >= maxSpeedForward) || (throttle < 0 && v <= -maxSpeedReverse)))
                v += throttle * Mathf.Min(maxDriveForce / mass, 0.5f * grip) * dt;
            // Brakes, handbrake and rolling drag slow towards 0 without reversing.
            float slow = Mathf.Clamp01(brakeInput) * Mathf.Min(maxBrakeForce / mass, grip) + Mathf.Clamp01(handbrakeInput) * 0.5f * grip
                + (Mathf.Abs(throttle) < 0.01f ? rollingDrag : 0f);
            v = Mathf.Clamp(Mathf.MoveTowards(v, 0f, slow * dt), -maxSpeedReverse, maxSpeedForward);
            // Steering: bicycle-model yaw rate capped by the lateral grip.
            float yawRate = v * Mathf.Tan(Mathf.Clamp(steerInput, -1f, 1f) * maxSteerAngle * Mathf.Deg2Rad) / Mathf.Max(0.1f, wheelbase);
            if (Mathf.Abs(v) > 0.1f) { float cap = grip / Mathf.Abs(v); yawRate = Mathf.Clamp(yawRate, -cap, cap); }
            transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y + yawRate * Mathf.Rad2Deg * dt, 0f);
            r.velocity = transform.forward * v;
            r.angularVelocity = Vector3.zero;
        }
    }
}
