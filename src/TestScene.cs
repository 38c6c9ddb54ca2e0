/*
 * Each frame, logs the assigned test car's speed to the UI, rounded to whole units.
 */
using UnityEngine;

public class TestScene : MonoBehaviour
{
    public Car testCar;

    void Start()
    {
    }

    private void Update()
    {
        if (testCar != null)
        {
            Debugger.LogUI("Test car :: speed {0:0}", testCar.controller.speed);
        }
    }
}
