/*
 * On enable, selects the Dropdown option whose index equals the stored steering mode.
 */
using UnityEngine.UI;

using UnityEngine;

public class SteeringModeUI : MonoBehaviour
{
    protected Dropdown dropdown;

    protected virtual void OnEnable()
    {
        dropdown = GetComponent<Dropdown>();
        dropdown.value = (int)PlayerPrefsObject.steeringMode();
    }
}
