using System;
using EVP;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Sends the on-screen controls (EasyTouch axes) to the target vehicle, and raises the camera and
/// rear-view events of its buttons.
/// </summary>
public class VehicleETCInput : MonoBehaviour {
    /// <summary>
    /// Order of the steering dropdown's options: the joystick steers, or the left/right buttons do.
    /// </summary>
    public enum SteeringMode {
        Joystick,
        Buttons,
    }

    [Serializable]
    public class CameraChangedEvent : UnityEvent<VehicleCameraController.Mode> {
    }

    public VehicleController target;
    public VehicleCameraController cameraController;
    public SteeringMode steeringMode = SteeringMode.Joystick;
    public bool disabledCarControls;

    [Header("Axes")]
    public string throttleAxis = "Vertical";
    public string steerAxis = "Horizontal";
    public string buttonsSteerAxis = "HorizontalButtons";
    /// <summary>
    /// Below this forward speed (m/s) a pull back reverses instead of braking.
    /// </summary>
    public float reverseSpeedThreshold = 0.5f;

    [Header("Events")]
    public CameraChangedEvent onCameraChanged = new CameraChangedEvent();
    public UnityEvent onRearViewPress = new UnityEvent();
    public UnityEvent onRearViewUp = new UnityEvent();

    public void SetTarget(VehicleController target) {
        this.target = target;
    }

    public void SetSteeringMode(SteeringMode mode) {
        this.steeringMode = mode;
    }

    void Update() {
        if (this.target == null) {
            return;
        }

        if (this.disabledCarControls) {
            this.target.throttleInput = 0f;
            this.target.brakeInput = 1f;
            this.target.steerInput = 0f;
            this.target.handbrakeInput = 0f;
            return;
        }

        float vertical = Mathf.Clamp(ETCInput.GetAxis(this.throttleAxis), -1f, 1f);
        string axis = this.steeringMode == SteeringMode.Buttons ? this.buttonsSteerAxis : this.steerAxis;
        float steer = Mathf.Clamp(ETCInput.GetAxis(axis), -1f, 1f);

        float throttle = 0f;
        float brake = 0f;
        if (vertical >= 0f) {
            throttle = vertical;
        } else if (this.target.speed > this.reverseSpeedThreshold) {
            // Pulling back while rolling forward brakes.
            brake = -vertical;
        } else {
            // Stopped (or already reversing): pulling back reverses.
            throttle = vertical;
        }

        this.target.throttleInput = throttle;
        this.target.brakeInput = brake;
        this.target.steerInput = steer;
        this.target.handbrakeInput = 0f;
    }

    #region Buttons
    /// <summary>
    /// Moves the camera controller to its next mode (if any) and raises onCameraChanged with it.
    /// </summary>
    public void ChangeCamera() {
        VehicleCameraController.Mode mode = default(VehicleCameraController.Mode);
        if (this.cameraController != null) {
            this.cameraController.NextCameraMode();
            mode = this.cameraController.mode;
        }
        this.onCameraChanged.Invoke(mode);
    }

    public void RearViewPress() {
        this.onRearViewPress.Invoke();
    }

    public void RearViewUp() {
        this.onRearViewUp.Invoke();
    }
    #endregion
}
