/*
 * Moves a UI stick graphic and its inner gauge to follow a finger offset supplied by PlayerInput.
 * SetFingerOffset shifts the stick by a fraction of the offset and pins the gauge anchor near the
 * middle of its parent, while SetGaugeCenterPositon, called every frame from PlayerInput, eases
 * that anchor back toward the middle.
 */
using Common.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay.Player {
	public class AnalogController : MonoBehaviour {
		public RectTransform gaugeTransform;
		private RectTransform transformToMove;
		private Canvas canvas;
		
		public Vector2 center { get; private set; }
		private Vector2 basePosition;
		private Vector2 fingerOffset;

		private Vector2 thirdOfScreen;
		private Common.Utils.EaseType easeType;

		public float fingerToGaugeDivider = 5f;
		public float fingerToBasePositionFactor = .15f;
		public float maxAnchorOffset = 0.3f;

		void Awake() {
			transformToMove = (RectTransform)transform;
			canvas = Manager.Get<CanvasManager>().canvas;
			thirdOfScreen = new Vector2(Screen.width, Screen.height) / 3f;
		}

		public void SetFingerOffset(Vector2 offset) {
			fingerOffset = offset;
			UpdatePosition();
			SetRotationBaseOnOffset(offset);
		}

		private void UpdatePosition() {
			Vector2 actualPosition = basePosition;
			actualPosition += fingerOffset * fingerToBasePositionFactor;

			// center is computed before anchoredPosition changes below, so it holds the rect's
			// pixel position from before this move. It stays zero until the first SetFingerOffset
			// call.
			center = transform.position + (Vector3)transformToMove.rect.center * canvas.scaleFactor;

			transformToMove.anchoredPosition = actualPosition / canvas.scaleFactor;
		}

		private void SetRotationBaseOnOffset(Vector2 fingerOffset) {
			Vector2 anchorOffset = Vector2.zero;
			// The offset is measured in thirds of the screen, then scaled down. For example, on a
			// 1920-wide screen with divider 5 and scale 1, a 640 px x offset gives 1 / 5 = 0.2,
			// which is under the 0.3 cap.
			anchorOffset = new Vector2(fingerOffset.x / thirdOfScreen.x, fingerOffset.y / thirdOfScreen.y);
			anchorOffset = anchorOffset / fingerToGaugeDivider / canvas.scaleFactor;
			if (anchorOffset.magnitude > maxAnchorOffset) {
				anchorOffset = anchorOffset.normalized * maxAnchorOffset;
			}
			
			// This shifts the centred offset into anchor space, so with the default cap the gauge
			// stays within 0.2 to 0.8.
			anchorOffset += new Vector2(0.5f, 0.5f);
			
			gaugeTransform.anchorMin = gaugeTransform.anchorMax = anchorOffset;
		}

		public void SetGaugeCenterPositon() {
			// Each call covers 10% of the remaining distance, so how fast it settles depends on
			// the frame rate.
			gaugeTransform.anchorMin = Vector2.Lerp(gaugeTransform.anchorMin, new Vector2(0.5f, 0.5f), 0.1f);
			gaugeTransform.anchorMax = gaugeTransform.anchorMin;
		}
	}
}
