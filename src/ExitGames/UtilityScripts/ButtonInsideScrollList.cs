/*
 * Lets a button sit inside a ScrollRect without the list scrolling under the press. On pointer
 * down it stops the parent ScrollRect's motion and disables it, and on pointer up it enables it
 * again. With no parent ScrollRect, both handlers do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ExitGames.UtilityScripts
{
    public class ButtonInsideScrollList : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private ScrollRect scrollRect;

        private void Start()
        {
            this.scrollRect = GetComponentInParent<ScrollRect>();
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            if (scrollRect != null)
            {
                this.scrollRect.StopMovement();
                this.scrollRect.enabled = false;
            }
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            if (scrollRect != null && scrollRect.enabled == false)
            {
                this.scrollRect.enabled = true;
            }
        }
    }
}
