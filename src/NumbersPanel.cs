using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The numbers panel: the player car's speed and engine rpm and the distance driven, in the unit
/// that Gameplay loaded.
/// </summary>
public class NumbersPanel : MonoBehaviour
{
    public Gameplay gameplay;
    public Text speedText, distanceText, rpmText;

    void Update()
    {
        Car car = gameplay.playerCar;
        if (car == null) return;

        speedText.text = string.Format("{0:0} {1}", Mathf.Abs(car.controller.speed) * 3.6f * gameplay.unitSpeedFactor, gameplay.unitSpeedLabel);
        distanceText.text = string.Format("{0:0.00} {1}", gameplay.totalDistance / MathHelper.km2m * gameplay.unitLengthFactor, gameplay.unitLengthLabel);
        rpmText.text = string.Format("{0:0} rpm", car.engineRPM);
    }
}
