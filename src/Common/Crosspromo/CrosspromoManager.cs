/*
 * Shows at most one copy of iconPrefab on a canvas, anchored at a given point, and ties that copy
 * to a state. On every frame, Update compares the state machine's current state with that stored
 * state and removes the icon once they differ.
 */
using Common.Managers;
using Common.Managers.States;
using UnityEngine;

namespace Common.Crosspromo
{
    public class CrosspromoManager : Manager
    {
        public GameObject iconPrefab;

        private GameObject icon;
        private State iconState;

        public void TryToShowIconAt(Canvas canvas, State state, Vector2 anchor)
        {
            // With no prefab or no canvas the call does nothing, and any icon already shown stays
            // where it is.
            if (iconPrefab == null || canvas == null)
            {
                return;
            }

            // Any earlier icon is removed first, so there is only ever one icon and one stored
            // state.
            HideIcon();
            icon = Instantiate(iconPrefab, canvas.transform);
            RectTransform iconTransform = icon.GetComponent<RectTransform>();
            if (iconTransform != null)
            {
                iconTransform.anchorMin = anchor;
                iconTransform.anchorMax = anchor;
            }
            iconState = state;
        }

        private void Update()
        {
            if (icon != null && Manager.Get<StateMachineManager>().currentState != iconState)
            {
                HideIcon();
            }
        }

        private void HideIcon()
        {
            if (icon != null)
            {
                icon.SetActive(false);
                Destroy(icon);
            }
            // Both fields are cleared even when no icon exists, so Update stops checking.
            icon = null;
            iconState = null;
        }
    }
}
