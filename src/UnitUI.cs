/*
 * On enable, the Toggle is on only when the stored unit matches unit.
 */
using UnityEngine.UI;

using UnityEngine;

public class UnitUI : MonoBehaviour
{
    public MathHelper.Unit unit;
    protected Toggle toggle;

    protected virtual void OnEnable()
    {
        toggle = GetComponent<Toggle>();
        toggle.isOn = PlayerPrefsObject.unit() == (int)unit;
    }
}
