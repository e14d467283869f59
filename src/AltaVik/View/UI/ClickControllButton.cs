/*
 * Reports a tap as pushed only during the frame in which the click arrived, by remembering that
 * frame number and comparing it with the current one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace AltaVik.View.UI
{
    public class ClickControllButton: MonoBehaviour, IPointerClickHandler, IControllButton
    {
        private int _clickFrame;

        public bool Pushed => _clickFrame == Time.frameCount;
        
        public void OnPointerClick(PointerEventData eventData)
        {
            _clickFrame = Time.frameCount;
        }
    }
}
