/*
 * Collects pointer state for a UI element from EventSystem callbacks. Pushed spans pointer down to
 * pointer up, Position is the latest screen position, and Delta is the movement from the latest
 * drag event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace AltaVik.View.UI
{
    public class DragControlButton : MonoBehaviour, 
        IBeginDragHandler,
        IDragHandler,
        IEndDragHandler,
        IPointerDownHandler,
        IPointerUpHandler,
        IDragControlButton 
    {
        public bool Pushed { get; private set; }
        public Vector2 Position { get; private set; }
        public Vector2 Delta { get; private set; }
        public void OnBeginDrag(PointerEventData eventData)
        {
            Position = eventData.position;
            Delta = eventData.delta;
        }

        public void OnDrag(PointerEventData eventData)
        {
            Position = eventData.position;
            Delta = eventData.delta;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            Position = eventData.position;
            Delta = eventData.delta;
        }

        /// <summary>
        /// Delta is not reset on press, so it keeps the last value from the previous drag until a
        /// new drag event arrives.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            Pushed = true;
            Position = eventData.position;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Position and Delta keep their last values after release, so readers should check
            // Pushed first.
            Pushed = false;
        }
    }
}
