/*
 * Turns a tachometer needle to follow the player car's engine speed. The clamped ratio engineRPM /
 * maxEngineRPM maps linearly from fromAngle to toAngle, angleOffset is added, and the needle eases
 * towards that angle each frame.
 */
using UnityEngine;

public class Gauge : MonoBehaviour
{
	public Gameplay gameplay;
	public RectTransform arrow;
    public float angleOffset = -45f;
    public float fromAngle = 210f;
    public float toAngle = -30f;
    public float slerpSpeed = 10f;

	Car playerCar;

    Vector3 eulerOffset;
    Vector3 eulerAngles;
    float t;
    float targetAngle;
    Quaternion targetRotation;

	void Start()
	{
        eulerOffset = new Vector3(0f, 0f, angleOffset);
        eulerAngles = new Vector3(0f, 0f, fromAngle);
        eulerAngles += eulerOffset;
        arrow.Rotate(eulerAngles);
    }

	void Update()
    {
        if (playerCar == null)
        {
            playerCar = gameplay.playerCar;
            if (playerCar == null) return;
        }

        // With the defaults, half of the maximum RPM gives 90 degrees, plus the -45 offset for a z
        // rotation of 45. Slerp closes slerpSpeed × deltaTime of the gap, about a sixth per frame
        // at 60 frames per second.
        t = Mathf.Clamp01(playerCar.engineRPM / playerCar.maxEngineRPM);
        targetAngle = Mathf.Lerp(fromAngle, toAngle, t);
        eulerAngles.z = targetAngle + eulerOffset.z;
        targetRotation = Quaternion.Euler(eulerAngles);
        arrow.rotation = Quaternion.Slerp(arrow.rotation, targetRotation, slerpSpeed * Time.deltaTime);
    }
}
