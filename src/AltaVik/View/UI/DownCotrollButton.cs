/*
 * Reports pushed for as long as a pointer is held on this UI element, set on pointer down and
 * cleared on pointer up.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace AltaVik.View.UI
{
    public class DownCotrollButton: MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IControllButton
    {
        public bool Pushed { get; private set; }

        public void OnPointerDown(PointerEventData eventData)
        {
            Pushed = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Pushed = false;
        }
    }
}
