/*
 * Makes its own collider a trigger and forwards every trigger entry to its barricade.
 */
using UnityEngine;

public class BarricadeSensor : MonoBehaviour
{
	public Barricade barricade;

	void Start()
	{
		this.GetComponent<Collider>().isTrigger = true;
	}

	void OnTriggerEnter(Collider other)
	{
		this.barricade.OnSensorTriggerEnter(other);
	}
}
