// Stand-in for UnityEngine's BoxCollider (engine stand-in; no real engine here).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds WorldBounds() { return BoxBounds(center, size); }
    }
}
