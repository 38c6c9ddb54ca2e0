using System;
using EVP;
using UnityEngine;

/// <summary>
/// A car of the game: its parts (controller, AIs, network view, marker, siren), what each mode
/// keeps of them, and its siren, lights, health and camera state.
/// </summary>
public class Car : MonoBehaviour {
    public enum GameState {
        Locked,
        Unlock,
    }

    public enum Mode {
        Player,
        Remote,
        Garage,
        Race,
        Police,
        Thief,
    }

    /// <summary>
    /// Class1 is the slowest; class 3 is the middle one that prices and bonuses are measured from.
    /// </summary>
    public enum CarClass {
        Class1 = 1,
        Class2,
        Class3,
        Class4,
        Class5,
    }

    [Header("Components")]
    public VehicleController controller;
    public VehicleETCInput input;
    public VehiclePoliceAI policeAI;
    public VehicleThiefAI thiefAI;
    public VehicleRaceDriverAI raceDriverAI;
    public VehicleNetworkTestAI ntTestAI;
    public CarPhotonViewController carPhotonViewManager;
    public PhotonView photonView;
    public MapMarker mapMarker;
    public RectTransform radarMarker;
    public Transform positionSensorTransform;
    public Component agent;

    [Header("Police")]
    public bool isPoliceCar;
    public AudioSource policeSiren;
    public GameObject policeLights;

    [Header("Settings")]
    public CarClass carClass = CarClass.Class3;
    public CarHealth health = new CarHealth();
    public GameObject[] effects;
    public float idleEngineRPM = 800f;
    public float maxEngineRPM = 7000f;
    public float maxSpeedForRPM = 50f;

    [NonSerialized]
    public Mode mode = Mode.Player;
    [NonSerialized]
    public bool sirenOn;
    [NonSerialized]
    public bool policeLightsOn;
    [NonSerialized]
    public VehicleCameraController.Mode cameraMode;
    [NonSerialized]
    public bool rearView;

    public event Action<Car, Collision> onCollisionEnter;

    /// <summary>
    /// Gear-less: idle at rest, rising with the speed to maxEngineRPM at maxSpeedForRPM m/s.
    /// </summary>
    public float engineRPM {
        get {
            if (this.controller == null) {
                return 0f;
            }
            float t = Mathf.Clamp01(Mathf.Abs(this.controller.speed) / this.maxSpeedForRPM);
            return Mathf.Lerp(this.idleEngineRPM, this.maxEngineRPM, t);
        }
    }

    void Awake() {
        this.CacheComponents();
    }

    private void CacheComponents() {
        if (this.controller == null) this.controller = this.GetComponent<VehicleController>();
        if (this.policeAI == null) this.policeAI = this.GetComponent<VehiclePoliceAI>();
        if (this.thiefAI == null) this.thiefAI = this.GetComponent<VehicleThiefAI>();
        if (this.raceDriverAI == null) this.raceDriverAI = this.GetComponent<VehicleRaceDriverAI>();
        if (this.ntTestAI == null) this.ntTestAI = this.GetComponent<VehicleNetworkTestAI>();
        if (this.carPhotonViewManager == null) this.carPhotonViewManager = this.GetComponent<CarPhotonViewController>();
        if (this.photonView == null) this.photonView = this.GetComponent<PhotonView>();
        if (this.mapMarker == null) this.mapMarker = this.GetComponent<MapMarker>();
        if (this.health == null) this.health = new CarHealth();
    }

    void OnCollisionEnter(Collision collision) {
        if (this.onCollisionEnter != null) {
            this.onCollisionEnter(this, collision);
        }
    }

    #region Creation
    /// <summary>
    /// Names the car and removes what its mode does not use: each AI stays only in its own mode,
    /// the network parts stay only for the player's and remote cars, and a garage car is frozen.
    /// </summary>
    public static void InitializeCar(ref Car car, string name, Mode mode) {
        car.CacheComponents();
        car.name = name.Replace("(Clone)", string.Empty).Trim();
        car.mode = mode;

        if (mode != Mode.Police) car.policeAI = RemoveComponent(car.policeAI);
        if (mode != Mode.Thief) car.thiefAI = RemoveComponent(car.thiefAI);
        if (mode != Mode.Race) car.raceDriverAI = RemoveComponent(car.raceDriverAI);

        if (mode == Mode.Player) {
            // Kept for the multiplayer network test; off until Gameplay hands the car to it.
            if (car.ntTestAI != null) car.ntTestAI.enabled = false;
        } else {
            car.ntTestAI = RemoveComponent(car.ntTestAI);
        }

        if (mode != Mode.Player && mode != Mode.Remote) {
            car.carPhotonViewManager = RemoveComponent(car.carPhotonViewManager);
            car.photonView = RemoveComponent(car.photonView);
        }

        if (car.agent != null && car.agent.gameObject != car.gameObject) {
            car.agent.gameObject.SetActive(false);
        }

        if (mode == Mode.Garage) {
            Rigidbody rb = car.GetComponent<Rigidbody>();
            if (rb != null) {
                rb.velocity = Vector3.zero;
                rb.angularVelocity = Vector3.zero;
                rb.isKinematic = true;
            }
            if (car.controller != null) car.controller.enabled = false;
        }

        car.health.Reset();
        car.StopPoliceSiren();
        car.TurnOffPoliceLights();
    }

    private static T RemoveComponent<T>(T component) where T : Component {
        if (component != null) {
            Destroy(component);
        }
        return null;
    }

    public static Car InstantiateCar(Car prefab, Mode mode) {
        Car car = Instantiate(prefab);
        InitializeCar(ref car, prefab.name, mode);
        return car;
    }

    public static Car InstantiateCar(Car prefab, Mode mode, Vector3 position, Quaternion rotation) {
        Car car = Instantiate(prefab);
        car.transform.position = position;
        car.transform.rotation = rotation;
        InitializeCar(ref car, prefab.name, mode);
        return car;
    }

    /// <summary>
    /// PUN creates the car from its prefab name (and calls OnPhotonInstantiate on it).
    /// </summary>
    public static Car InstantiateNetworkCar(Car prefab, Mode mode, Vector3 position, Quaternion rotation) {
        GameObject go = PhotonNetwork.Instantiate(GameSettings.carPrefabsPath + prefab.name, position, rotation, 0);
        Car car = go.GetComponent<Car>();
        InitializeCar(ref car, prefab.name, mode);
        return car;
    }

    /// <summary>
    /// Stops the car and puts it at the pose.
    /// </summary>
    public void ResetCar(Vector3 position, Quaternion rotation) {
        if (this.controller != null) {
            this.controller.throttleInput = 0;
            this.controller.brakeInput = 0;
            this.controller.steerInput = 0;
            this.controller.handbrakeInput = 0;
        }

        Rigidbody rb = this.GetComponent<Rigidbody>();
        if (rb != null) {
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
        }

        this.transform.position = position;
        this.transform.rotation = rotation;
    }
    #endregion

    #region Police
    /// <summary>
    /// The player's switch: toggles here and, in a network room, on the other players' copies.
    /// </summary>
    public void TogglePoliceSiren() {
        bool enable = !this.sirenOn;
        this.TogglePoliceSiren(enable);

        if (this.carPhotonViewManager != null && PhotonNetwork.inRoom) {
            this.carPhotonViewManager.TogglePoliceSiren(enable);
        }
    }

    public void TogglePoliceSiren(bool enable) {
        if (enable) {
            this.PlayPoliceSiren();
            this.TurnOnPoliceLights();
        } else {
            this.StopPoliceSiren();
            this.TurnOffPoliceLights();
        }
    }

    public void PlayPoliceSiren() {
        this.sirenOn = true;
        if (this.policeSiren != null) {
            this.policeSiren.loop = true;
            if (!this.policeSiren.isPlaying) {
                this.policeSiren.Play();
            }
        }
    }

    public void StopPoliceSiren() {
        this.sirenOn = false;
        if (this.policeSiren != null && this.policeSiren.isPlaying) {
            this.policeSiren.Stop();
        }
    }

    public void TurnOnPoliceLights() {
        this.policeLightsOn = true;
        if (this.policeLights != null) {
            this.policeLights.SetActive(true);
        }
    }

    public void TurnOffPoliceLights() {
        this.policeLightsOn = false;
        if (this.policeLights != null) {
            this.policeLights.SetActive(false);
        }
    }
    #endregion

    #region Effects and health
    public void StopEffects() {
        if (this.effects == null) {
            return;
        }
        for (int i = 0; i < this.effects.Length; i++) {
            if (this.effects[i] != null) {
                this.effects[i].SetActive(false);
            }
        }
    }

    public void Repair() {
        this.health.Reset();
    }
    #endregion

    #region Camera
    public void OnCameraChanged(VehicleCameraController.Mode mode) {
        this.cameraMode = mode;
        this.RestoreCurrentCamera();
    }

    /// <summary>
    /// Until RestoreCurrentCamera, the input's camera looks backwards from above the car and its
    /// controller stops following.
    /// </summary>
    public void RearViewCamera() {
        this.rearView = this.input != null && this.input.cameraController != null;
        if (this.rearView) {
            this.input.cameraController.enabled = false;
        }
    }

    /// <summary>
    /// Ends the rear view: the controller follows again in the current camera mode.
    /// </summary>
    public void RestoreCurrentCamera() {
        if (this.rearView) {
            VehicleCameraController view = this.input.cameraController;
            view.enabled = true;
            view.mode = this.cameraMode;
            view.ResetCamera();
        }
        this.rearView = false;
    }

    void LateUpdate() {
        if (this.rearView) {
            Transform view = this.input.cameraController.transform;
            view.position = this.transform.position + Vector3.up * 1.5f;
            view.rotation = Quaternion.LookRotation(-this.transform.forward);
        }
    }
    #endregion
}
