using UnityEngine;

/// <summary>
/// The area of a challenge: the player's car entering it asks the manager to offer the challenge,
/// leaving it withdraws the offer.
/// </summary>
public class ChallengeTrigger : MonoBehaviour {
    public Challenge challenge;

    private ChallengeManager challengeManager;
    private Car playerCar;

    public void Init(ChallengeManager challengeManager, Challenge challenge, Car playerCar) {
        this.challengeManager = challengeManager;
        this.challenge = challenge;
        this.playerCar = playerCar;
    }

    void OnTriggerEnter(Collider other) {
        if (this.IsPlayerCar(other)) {
            this.challengeManager.TriggerChallengeEnter(this);
        }
    }

    void OnTriggerExit(Collider other) {
        if (this.IsPlayerCar(other)) {
            this.challengeManager.TriggerChallengeExit(this);
        }
    }

    private bool IsPlayerCar(Collider other) {
        if (this.challengeManager == null || this.playerCar == null) {
            return false;
        }
        Car car = other.GetComponentInParent<Car>();
        if (car == null) {
            car = other.GetComponentInChildren<Car>();
        }
        return car != null && car == this.playerCar;
    }
}
