// Stand-in for UnityEngine.UI's ScrollRect (engine stand-in; keeps the scroll position, no layout or dragging).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] float m_Horizontal;
        public RectTransform content { get => m_Content; set => m_Content = value; }
        // Clamped to 0..1 (Elastic movement); content is not moved.
        public float horizontalNormalizedPosition { get => m_Horizontal; set => m_Horizontal = Mathf.Clamp01(value); }
        public Vector2 velocity { get; set; }
        public virtual void StopMovement() => velocity = Vector2.zero;
    }
}
