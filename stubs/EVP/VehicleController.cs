// Stand-in for Edy's Vehicle Physics' VehicleController: a plain kinematic car that drives its Rigidbody.
using UnityEngine;

namespace EVP
{
    [RequireComponent(typeof(Rigidbody))]
    public class VehicleController : MonoBehaviour
    {
        [Header("Inputs")]
        public float steerInput;       // -1..1
        public float throttleInput;    // -1..1, negative drives backwards
        public float brakeInput;       // 0..1
        public float handbrakeInput;   // 0..1

        [Header("Vehicle")]
        public Transform centerOfMass;
        public float maxSpeedForward = 50f;   // m/s (180 km/h)
        public float maxSpeedReverse = 15f;   // m/s
        public float maxDriveForce = 5000f;   // N
        public float maxBrakeForce = 10000f;  // N
        public float maxSteerAngle = 35f;     // degrees
        public float wheelbase = 2.5f;        // m
        public float rollingDrag = 0.5f;      // m/s² lost when coasting
        public float tireFriction = 1f;       // grip: scales the acceleration the tires can take
        public float forceCurveShape = 0.5f;
        public float antiRoll = 0.3f;

        [Header("Driving aids (kept as set)")]
        public bool tractionControl;
        public float tractionControlRatio = 1f;
        public bool brakeAssist;
        public float brakeAssistRatio = 0.5f;
        public bool steeringLimit;
        public float steeringLimitRatio = 0.5f;
        public bool steeringAssist;
        public float steeringAssistRatio = 0.5f;

        const float Gravity = 9.81f;
        Rigidbody rb;

        public Rigidbody cachedRigidbody { get { if (rb == null) rb = GetComponent<Rigidbody>(); return rb; } }

        /// <summary>Forward speed in m/s (negative when reversing).</summary>
        public float speed { get { var r = cachedRigidbody; return r != null ? Vector3.Dot(r.velocity, transform.forward) : 0f; } }

        void Awake() { rb = GetComponent<Rigidbody>(); }

        void FixedUpdate()
        {
            Rigidbody r = cachedRigidbody;
            if (r == null) return;
            float dt = Time.fixedDeltaTime;
            float grip = Mathf.Max(0.05f, tireFriction) * Gravity;
            float mass = Mathf.Max(r.mass, 0.001f);
            float throttle = Mathf.Clamp(throttleInput, -1f, 1f);
            float v = Vector3.Dot(r.velocity, transform.forward);

            // Drive: the force the engine gives, no more than half the grip (driven axle).
            float drive = throttle * Mathf.Min(maxDriveForce / mass, 0.5f * grip);
            if ((throttle > 0 && v >= maxSpeedForward) || (throttle < 0 && v <= -maxSpeedReverse)) drive = 0;
            v += drive * dt;

            // Brakes, handbrake and rolling drag slow the car towards 0 without reversing it.
            float slow = Mathf.Clamp01(brakeInput) * Mathf.Min(maxBrakeForce / mass, grip)
                + Mathf.Clamp01(handbrakeInput) * 0.5f * grip
                + (Mathf.Abs(throttle) < 0.01f ? rollingDrag : 0f);
            v = Mathf.MoveTowards(v, 0f, slow * dt);
            v = Mathf.Clamp(v, -maxSpeedReverse, maxSpeedForward);

            // Steering: bicycle-model yaw rate, capped by the lateral grip.
            float angle = Mathf.Clamp(steerInput, -1f, 1f) * maxSteerAngle * Mathf.Deg2Rad;
            float yawRate = v * Mathf.Tan(angle) / Mathf.Max(0.1f, wheelbase);
            if (Mathf.Abs(v) > 0.1f)
            {
                float cap = grip / Mathf.Abs(v);
                yawRate = Mathf.Clamp(yawRate, -cap, cap);
            }
            float yaw = transform.eulerAngles.y + yawRate * Mathf.Rad2Deg * dt;
            transform.rotation = Quaternion.Euler(0f, yaw, 0f);
            r.velocity = transform.forward * v;
            r.angularVelocity = Vector3.zero;
        }
    }
}
