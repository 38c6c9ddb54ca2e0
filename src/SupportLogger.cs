using UnityEngine;


/// <summary>Demonstrates use of the SupportLogging class.</summary>
public class SupportLogger : MonoBehaviour
{
    #pragma warning disable 1591
    public bool LogTrafficStats = true;


    /// <summary>Creates a SupportLogging instance on a new GameObject.</summary>
    public void Start()
    {
        // The lookup by name keeps a single logger across scene loads, even if several scenes
        // carry this component.
        GameObject logger = GameObject.Find("PunSupportLogger");
        if (logger == null)
        {
            logger = new GameObject("PunSupportLogger");
            DontDestroyOnLoad(logger);
            SupportLogging log = logger.AddComponent<SupportLogging>();
            // Only the first instance's setting applies; later instances find the existing logger
            // and change nothing.
            log.LogTrafficStats = this.LogTrafficStats;
        }
    }

}
