/*
 * A press-and-hold control: while pressed, Update copies Input.mousePosition into Position every
 * frame, so the value keeps following the mouse even after it leaves the element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace AltaVik.View.UI
{
    public class MoveControlButton : MonoBehaviour, 
        IPointControlButton,
        IPointerDownHandler,
        IPointerUpHandler
    {
        public bool Pushed { get; private set; }
        public Vector2 Position { get; private set; }
        
        public void OnPointerDown(PointerEventData eventData)
        {
            Pushed = true;
            Position = Input.mousePosition;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Pushed = false;
        }

        private void Update()
        {
            if (Pushed)
            {
                Position = Input.mousePosition;
            }
        }

        /// <summary>
        /// Clears Pushed on disable so a press doesn't stay active while the object gets no
        /// pointer-up.
        /// </summary>
        private void OnDisable()
        {
            Pushed = false;
        }
    }
}
