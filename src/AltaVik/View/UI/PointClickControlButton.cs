/*
 * Turns a click into a one-frame press: Pushed is true only while Time.frameCount equals the frame
 * recorded in OnPointerClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace AltaVik.View.UI
{
    public class PointClickControlButton : MonoBehaviour, 
        IPointerClickHandler,
        IPointControlButton
    {
        private int _clickFrame;
        private Vector2 _position;
        
        /// <summary>
        /// A click at frame 120 makes this true during frame 120 and false from frame 121 on.
        /// </summary>
        public bool Pushed => _clickFrame == Time.frameCount;
        public Vector2 Position => _position;

        public void OnPointerClick(PointerEventData eventData)
        {
            _clickFrame = Time.frameCount;
            _position = eventData.position;
        }
    }
}
