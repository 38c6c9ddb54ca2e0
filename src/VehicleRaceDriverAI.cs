using EVP;
using FluffyUnderware.Curvy;
using UnityEngine;

/// <summary>
/// An opponent's driver in a challenge race. (Driving comes with the challenge job.)
/// </summary>
public class VehicleRaceDriverAI : MonoBehaviour {
    public VehicleController controller;
    public CurvySpline spline;
    public Transform target;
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
