using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ExitGames.UtilityScripts
{
    /// <summary>
    /// Simple transition of text that can be used for buttons.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class TextButtonTransition : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        private Text _text;

        /// <summary>Color of text if the pointer is not over the text.</summary>
        public Color NormalColor = Color.white;

        /// <summary>Color of text if the pointer is over the text.</summary>
        public Color HoverColor = Color.black;

        public void Awake()
        {
            // RequireComponent guarantees the Text, so _text is set before any pointer event.
            this._text = GetComponent<Text>();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            this._text.color = this.HoverColor;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // The Text keeps its editor color until the pointer first leaves; from then on it
            // rests at NormalColor.
            this._text.color = this.NormalColor;
        }
    }
}
