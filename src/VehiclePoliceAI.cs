using EVP;
using FluffyUnderware.Curvy;
using UnityEngine;

/// <summary>
/// A police car's driver: patrols its circuit and chases its target. (Driving comes with the
/// thief-mode job; until then the methods do nothing.)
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

    void Awake() {
        if (this.controller == null) {
            this.controller = this.GetComponent<VehicleController>();
        }
    }

    public void StartAI() {
    }

    public bool CanSeeTarget() {
        return false;
    }

    public void StartChase() {
    }

    public void EndChase() {
    }
}
