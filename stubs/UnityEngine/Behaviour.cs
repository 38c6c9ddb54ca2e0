// Stand-in for UnityEngine's Behaviour (engine stand-in; no real engine here).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set { if (_enabled == value) return; _enabled = value; Lifecycle.Refresh(this); }
        }
        public bool isActiveAndEnabled { get { return _enabled && live; } }
        internal override bool selfEnabled { get { return _enabled; } }
    }
}
