/*
 * Exposes whether a UI element is being held down, so it can be checked each frame; OnDisable
 * clears pressed, so hiding the element never leaves it stuck true.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameUI
{
    public class SimpleRepeatButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool pressed;

        public void OnPointerDown(PointerEventData eventData)
        {
            pressed = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            pressed = false;
        }

        private void OnDisable()
        {
            pressed = false;
        }
    }
}
