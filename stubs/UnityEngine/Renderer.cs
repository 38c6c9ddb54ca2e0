// Stand-in for UnityEngine's Renderer and MeshRenderer (engine stand-in; no real engine here): nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        bool _enabled = true;
        public bool enabled { get { return _enabled; } set { if (_enabled == value) return; _enabled = value; Lifecycle.Refresh(this); } }
        internal override bool selfEnabled { get { return _enabled; } }
        public bool isVisible { get { return live; } }
        public bool receiveShadows { get; set; } = true;
        public int sortingOrder { get; set; }
        // Bounds at the transform's position, sized by a collider on the same object (else one metre).
        public Bounds bounds
        {
            get
            {
                Collider c = GetComponent<Collider>();
                return new Bounds(transform.position, c != null ? c.bounds.size : Vector3.one);
            }
        }
    }

    public class MeshRenderer : Renderer { }
}
