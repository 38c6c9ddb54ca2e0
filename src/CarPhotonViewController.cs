/*
 * Keeps a networked car in step across Photon clients. On the owning client, each serialization
 * writes local position, rotation, rigidbody velocity and four control inputs. Remote copies read
 * those values in the same order, store them as the latest snapshot with its arrival time, and
 * apply the velocity at once. Each FixedUpdate, a remote copy extrapolates from that snapshot and
 * eases toward it, while each Update copies the received inputs into its controller. Siren and
 * pause changes go to the other clients as RPCs rather than through the stream.
 */
using UnityEngine;
using Photon;

[RequireComponent(typeof(PhotonView), typeof(Car))]
public class CarPhotonViewController : PunBehaviour, IPunObservable
{
    private Car car;
    private Rigidbody rb;
    private Transform tr;

    /// <summary>
    /// Last snapshot received from the owner; lastMessageTime is Time.time at its arrival and
    /// drives the extrapolation in FixedUpdate.
    /// </summary>
    private Vector3 latestCorrectPos;
    private Quaternion latestCorrectRot;
    private Vector3 latestCorrectVel;
    private float lastMessageTime;
    private Vector3 predictedPosition;

    private Vector3 syncPosition;
    private Quaternion syncRotation;
    private Vector3 syncVelocity;
    private float syncThrottleInput;
    private float syncBrakeInput;
    private float syncSteerInput;
    private float syncHandbrakeInput;
    private bool syncSiren;

    private float lerpSpeed;

    private Gameplay gameplay;

    void Awake()
    {
        car = GetComponent<Car>();
        rb = GetComponent<Rigidbody>();
        tr = GetComponent<Transform>();
        gameplay = FindObjectOfType<Gameplay>();
    }

    void FixedUpdate()
    {
        // Prediction
        if (!photonView.isMine && PhotonNetwork.connected)
        {
            // Linear extrapolation from the last snapshot, e.g. position (0,0,0), velocity
            // (10,0,0) and 0.2 s since the packet give (2,0,0).
            predictedPosition = latestCorrectPos + latestCorrectVel * (Time.time - lastMessageTime);
            // Moves only a fraction of the gap per step (0.04 with a 0.02 s step), so corrections
            // are smoothed rather than snapped.
            tr.position = Vector3.Lerp(tr.position, predictedPosition, Time.fixedDeltaTime * 2);
            // Rotation is not extrapolated; it only eases toward the last received rotation.
            tr.rotation = Quaternion.Slerp(tr.rotation, latestCorrectRot, Time.fixedDeltaTime * 2);
        }
    }

    void Update()
    {
        // Sync Inputs
        if (!photonView.isMine && PhotonNetwork.connected)
        {
            // Runs every frame on remote copies, so received inputs replace whatever the
            // controller held locally.
            car.controller.throttleInput = syncThrottleInput;
            car.controller.brakeInput = syncBrakeInput;
            car.controller.steerInput = syncSteerInput;
            car.controller.handbrakeInput = syncHandbrakeInput;
        }
    }

    /// <summary>
    /// Write and read branches must call Serialize in the same order and with the same types;
    /// adding a synced value needs a matching change in both.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Write
        if (stream.isWriting)
        {
            Vector3 pos = tr.localPosition;
            Quaternion rot = tr.localRotation;
            Vector3 vel = rb.velocity;

            float throttle = car.controller.throttleInput;
            float brake = car.controller.brakeInput;
            float steer = car.controller.steerInput;
            float handbrake = car.controller.handbrakeInput;

            stream.Serialize(ref pos);
            stream.Serialize(ref rot);
            stream.Serialize(ref vel);
            stream.Serialize(ref throttle);
            stream.Serialize(ref brake);
            stream.Serialize(ref steer);
            stream.Serialize(ref handbrake);
        }
        // Read
        else
        {
            syncPosition = Vector3.zero;
            syncRotation = Quaternion.identity;
            syncVelocity = Vector3.zero;
            syncThrottleInput = 0;
            syncBrakeInput = 0;
            syncSteerInput = 0;
            syncHandbrakeInput = 0;

            stream.Serialize(ref syncPosition);
            stream.Serialize(ref syncRotation);
            stream.Serialize(ref syncVelocity);
            stream.Serialize(ref syncThrottleInput);
            stream.Serialize(ref syncBrakeInput);
            stream.Serialize(ref syncSteerInput);
            stream.Serialize(ref syncHandbrakeInput);

            latestCorrectPos = syncPosition;
            latestCorrectRot = syncRotation;
            latestCorrectVel = syncVelocity;
            // Applying the received velocity lets physics keep the car moving between packets.
            rb.velocity = latestCorrectVel;
            lastMessageTime = Time.time;
        }
    }

    public override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // Runs on clients that do not own the car, turning the spawned copy into a remote car and
        // giving it map and radar markers.
        if (!photonView.isMine) // My cars are Local
        {
            GameObjectHelper.RemoveCloneInName(car);
            Car.InitializeCar(ref car, car.name, Car.Mode.Remote);
            car.mapMarker.isPlayer = false;
            car.mapMarker.IntantiateMarker(gameplay.driverCarMarker, gameplay.map, false);
            car.radarMarker = gameplay.radar.AddMarker(car.transform);
            rb.drag *= 2; // Correct drag: doubled
        }
    }

    #region Police Siren
    public void TogglePoliceSiren(bool enable)
    {
        // PhotonTargets.Others excludes the sender, so the caller must toggle its own siren
        // locally.
        photonView.RPC("TogglePoliceSirenRPC", PhotonTargets.Others, enable);
    }

    [PunRPC]
    public void TogglePoliceSirenRPC(bool enable)
    {
        car.TogglePoliceSiren(enable);
    }
    #endregion

    #region Pause
    public void Paused(bool paused)
    {
        // Other clients deactivate this car's GameObject, which also stops its Update and
        // FixedUpdate there until unpaused.
        photonView.RPC("PausedRPC", PhotonTargets.Others, paused);
    }

    [PunRPC]
    public void PausedRPC(bool paused)
    {
        if (paused)
            gameObject.SetActive(false);
        else
            gameObject.SetActive(true);
    }
    #endregion
}
