/*
 * A trigger volume that reports each RaceDriver entering it, together with itself, through
 * onEnter; next links it to another split.
 */
using UnityEngine;
using UnityEngine.Events;

public class RaceTrackSplit : MonoBehaviour
{
    public RaceTrackSplit next { get; set; }
    public Collider coll;
    public RaceTrackSplitEvent onEnter;

    void Start()
    {
        coll.isTrigger = true;
    }

    void OnTriggerEnter(Collider other)
    {
        // The driver is looked up above the hit collider first, then below it; colliders with
        // neither are ignored.
        RaceDriver driver = other.GetComponentInParent<RaceDriver>();

        if (!driver)
        {
            driver = other.GetComponentInChildren<RaceDriver>();
        }
        if (driver)
        {
            onEnter.Invoke(driver, this);
        }
    }

    [System.Serializable]
    public class RaceTrackSplitEvent : UnityEvent<RaceDriver, RaceTrackSplit>
    {
    }
}
