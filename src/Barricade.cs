/*
 * Shows this barricade at random in the player's path. Sensor children pass their trigger hits to
 * OnSensorTriggerEnter, which filters them and then, with probability activationRatio, calls
 * ActivateBarricade(true). ActivateBarricade sets isShown, turns the sensors off while the
 * barricade is shown, and switches the objects, spread over frames when showing and all at once
 * when hiding. Start and OnDisable reset it to hidden.
 */
using System.Collections;
using UnityEngine;

public class Barricade : MonoBehaviour
{
	[Header("Components")]
	public Gameplay gameplay;
	public Transform directionTransform;
	public GameObject[] objects;
	public Collider coll;

	[Header("Settings")]
	[Space(5f)]
	public float activationRatio = 0.15f;

	private Vector3 direction;
	private BarricadeSensor[] sensors;
	private Coroutine coroutine;

	//Public properties
	public bool isShown { get; private set; }

	//Unity methods
	private void Start()
	{
		this.direction = this.directionTransform.forward;
		this.ActivateBarricade(false);
	}

	private void OnDisable()
	{
		this.ActivateBarricade(false);
	}

	//Other methods
	public void OnSensorTriggerEnter(Collider other)
	{
		if (this.isShown)
		{
			return;
		}

		if (this.gameplay.thiefModeState != Gameplay.ThiefModeState.Chase)
		{
			return;
		}

		Car car = other.GetComponentInParent<Car>();
		if (!car) {
			car = other.GetComponentInChildren<Car>();
		}

		if (!car) {
			return;
		}

		if (car != this.gameplay.playerCar)
		{
			return;
		}

		Vector3 vec = car.transform.forward;
		float prod = Vector3.Dot(this.direction, vec);
		// Only a car heading along directionTransform's forward, giving a positive dot product,
		// can trigger it; a car driving the opposite way or side-on is ignored.
		if (prod <= 0f)
		{
			return;
		}

		MathHelper.SeedRandom();
		float rnd = UnityEngine.Random.Range(0f, 1f);
		Debugger.Log("OnSensorTriggerEnter :: rnd <= activationRatio {0:0.00} <= {1:0.00}", rnd, this.activationRatio);
		// With activationRatio 0.15, a roll of 0.10 shows the barricade and a roll of 0.40 does
		// not.
		if (rnd > this.activationRatio)
		{
			return;
		}

		this.ActivateBarricade(true);
	}

	private void ActivateBarricade(bool value)
	{
		this.isShown = value;

		if (this.sensors == null) {
			this.sensors = this.GetComponentsInChildren<BarricadeSensor>();
		}

		for (int i = 0; i < this.sensors.Length; i++)
		{
			this.sensors[i].Activate(!value);
		}
			
		// Stops any staggered activation still running, so it cannot keep switching objects after
		// a reversal.
		if (this.coroutine != null)
		{
			this.StopCoroutine(this.coroutine);
			this.coroutine = null;
		}

		if (value)
		{
			this.coroutine = StartCoroutine(this.ActivateObjects(value, false));
		}
		else
		{
			for (int i = 0; i < this.objects.Length; i++)
			{
				this.objects[i].Activate(value);
			}
		}
	}

	private IEnumerator ActivateObjects(bool value, bool force, int steps = 2)
	{
		for (int i = 0; i < this.objects.Length; i++)
		{
			this.objects[i].Activate(value);
			if (force)
			{
				continue;
			}
			// With steps 2 it yields after indices 0, 2 and 4, so five objects are spread over
			// three frames: 0, then 1–2, then 3–4.
			if (i % steps != 0)
			{
				continue;
			}
			yield return null;
		}

		this.coroutine = null;
	}

	public bool Contains(Vector3 point)
	{
		return this.coll.bounds.Contains(point);
	}
}
