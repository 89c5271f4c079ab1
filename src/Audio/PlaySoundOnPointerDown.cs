/*
 * Gives a UI element press feedback: pressing plays soundConfig and enlarges the element, and
 * releasing restores the size recorded in Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Common.Managers.Audio;

namespace Gameplay.Audio
{
    public class PlaySoundOnPointerDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {

        public float scaleChangeOnDown = 0.1f;
        public Sound soundConfig;

        private Vector3 baseScale;

        private void Awake()
        {
            baseScale = transform.localScale;
        }

        public void OnPointerDown(PointerEventData data)
        {
            soundConfig.Play();

            // Scales from the saved size, so 0.1 gives 110% however often it is pressed.
            transform.localScale = baseScale * (1f + scaleChangeOnDown);
        }

        public void OnPointerUp(PointerEventData data)
        {
            transform.localScale = baseScale;
        }
    }
}
