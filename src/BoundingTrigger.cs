/*
 * Forces its collider to be a trigger. When something enters, it raises onTrigger with itself,
 * Type.Enter and the entering collider. This class raises only Type.Enter.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class BoundingTrigger : MonoBehaviour
{
	public enum Type
	{
		Enter = 0,
		Stay,
		Exit,
	}

	[System.Serializable]
	public class BoundingTriggerEvent : UnityEvent<BoundingTrigger, BoundingTrigger.Type, Collider> { }
	public BoundingTriggerEvent onTrigger;

	void Start()
	{
		this.GetComponent<Collider>().isTrigger = true;
	}

	protected void OnTriggerEnter(Collider collider)
	{
		this.onTrigger.Invoke(this, Type.Enter, collider);
	}
}
