// Stand-in for UnityEngine's Collision and ContactPoint (engine stand-in; no real engine here).
namespace UnityEngine
{
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        // As in Unity: the other body's object when it has a Rigidbody, else the collider's.
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
        public Vector3 relativeVelocity { get; internal set; }
        public Vector3 impulse { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public int contactCount { get { return contacts.Length; } }
        public ContactPoint GetContact(int index) { return contacts[index]; }
        public int GetContacts(ContactPoint[] contacts) { int n = System.Math.Min(contacts.Length, this.contacts.Length); System.Array.Copy(this.contacts, contacts, n); return n; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
        public float separation { get; internal set; }
    }
}
