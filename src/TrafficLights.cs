/*
 * Drives the lens flares of a traffic light's yellow lamps from mode, once per frame. Update does
 * nothing when there is no main camera, when the light is beyond the far clip plane, or when
 * MathHelper.IsBehind reports it behind the camera, so in those cases the flares keep their last
 * state. Otherwise the brightness is scaled by closeness to the camera. IntermitentYellow makes
 * every flare oscillate between minBrightness and that brightness, while Off disables the flares.
 */
using UnityEngine;

public class TrafficLights : MonoBehaviour
{
    public LensFlare[] yellowLights;        // All yellow light in traffic light
    public Mode mode;
    /// <summary>
    /// True while the flares are enabled, so that Off disables them just once.
    /// </summary>
    protected bool isOn;

    public AnimationCurve brightnessAdjust = AnimationCurve.Linear(0.5f, 0f, 0.8f, 0.5f);
    public float maxBrightness = 30f;
    public float minBrightness = 1f;

    [Header("Intermitent Settings")]
    public float speed = 10f;
    public bool startFirst = true;

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        if (Camera.main == null)
        {
            return;
        }

        var sqrDistance = (transform.position - Camera.main.transform.position).sqrMagnitude;
        // Squared distances are compared, which avoids a square root.
        if (sqrDistance > Camera.main.farClipPlane * Camera.main.farClipPlane)
        {
            return;
        }

        if (MathHelper.IsBehind(Camera.main.transform, transform.position))
        {
            return;
        }

        float halfAmplitude;
        float average;
        var brightness = minBrightness;

        if (mode != Mode.Off)
        {
            // closeness is 1 at the camera and 0 at the far plane. The default curve gives 0 below 0.5
            // and 0.5 above 0.8. With min 1 and max 30, delta is 29, so peak brightness ranges
            // from 1 to 15.5.
            var closeness = 1f - ((transform.position - Camera.main.transform.position).magnitude / Camera.main.farClipPlane);
            closeness = brightnessAdjust.Evaluate(closeness);
            var delta = Mathf.Clamp(Mathf.Abs(maxBrightness - minBrightness), minBrightness, maxBrightness);
            brightness = minBrightness + (delta * closeness);
        }

        switch (mode)
        {
            case Mode.Off:
                if (isOn)
                {
                    foreach (LensFlare l in yellowLights)
                    {
                        l.enabled = false;
                    }
                    isOn = false;
                }
                break;
            case Mode.IntermitentYellow:
                // The sine swings the flare around average by halfAmplitude: with brightness 15.5
                // and min 1, average is 8.25 and the flare moves between 1 and 15.5.
                halfAmplitude = (brightness - minBrightness) * 0.5f;
                average = minBrightness + halfAmplitude;
                foreach (LensFlare l in yellowLights)
                {
                    l.enabled = true;
                    if (startFirst)
                    {
                        // The phase is Time.time × speed in radians, so speed 10 gives one cycle
                        // about every 0.63 seconds; startFirst false flips the sign, so that light
                        // is bright while a startFirst light is dim.
                        l.brightness = average + Mathf.Sin(Time.time * speed) * halfAmplitude;
                    }
                    else
                    {
                        l.brightness = average + (Mathf.Sin(Time.time * speed) * (-halfAmplitude));
                    }
                }
                isOn = true;
                break;
        }
    }

    public enum Mode
    {
        Off = 0,
        IntermitentYellow = 1
    }
}
