using System;
using UnityEngine;

/// <summary>
/// A car's health as a ratio: 1 is whole, 0 is wrecked.
/// </summary>
[Serializable]
public class CarHealth {
    public float currentNormalizedHealth = 1f;

    public void Reset() {
        this.currentNormalizedHealth = 1f;
    }

    /// <summary>
    /// Takes amount off the ratio (never below 0); true once nothing is left.
    /// </summary>
    public bool NormalizedDecrease(float amount) {
        this.currentNormalizedHealth = Mathf.Clamp01(this.currentNormalizedHealth - amount);
        return this.currentNormalizedHealth <= 0f;
    }
}
