/*
 * Shows the rate-us entry until the stored rate-us flag is set, and the contact-us entry after
 * that; RateUs_OnBeforeClick sets the flag, which takes effect at the next Awake.
 */
using UnityEngine;

public class SocialPanel : MonoBehaviour
{
    public RectTransform rateUs;
    public RectTransform contactUs;

    void Awake()
    {
        // Rate Us...
        rateUs.gameObject.SetActive(!PlayerPrefsObject.rateUsDone());
        contactUs.gameObject.SetActive(PlayerPrefsObject.rateUsDone());
    }

    public virtual void RateUs_OnBeforeClick()
    {
        PlayerPrefsObject.rateUsDone(true);
    }

    public virtual void Facebook_OnBeforeClick()
    {
    }

    public virtual void YouTube_OnBeforeClick()
    {
    }

    public virtual void ContactUs_OnBeforeClick()
    {
    }
}
