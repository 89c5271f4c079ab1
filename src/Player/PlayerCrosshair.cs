/*
 * Fades the crosshair image and the scope lens together between hidden and visible. While any
 * alpha shows, it pins the crosshair to the viewport point of the arrow spawn. SetCrosshairVisible
 * records a fade start time and a target, and Update then interpolates the alpha every frame once
 * the delay has passed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay.Player {
	public class PlayerCrosshair : MonoBehaviour {
		public Image crosshairImage;
		public RectTransform crosshairRect;
		public ScopeLens scopeLens;
		
		public bool enableGUICrosshair = true;
		public float fadeInDelay = .5f;
		public float fadeInDuration = .5f;
		public float fadeOutDelay = .5f;
		public float fadeOutDuration = .5f;
		
		private float lastFadeStart;
		
		private float currentAlpha;
		private float lastTargetAlpha;
		private float targetAlpha;
		
		private float currentFadeDelay;
		private float currentFadeDuration;

		private PlayerWeapon playerWeapon;
		
		void Start() {
			playerWeapon = GetComponent<PlayerWeapon>();
			
			// Hiding immediately at start means no fade plays on load.
			SetCrosshairVisible(false, true);
		}

		void Update() {
			if(currentAlpha != targetAlpha) {
				UpdateCrosshairAlphaFade();
			}

			if(currentAlpha > 0f) {
				UpdateCrosshairPositionFromScope();
			}
		}

		void UpdateCrosshairAlphaFade() {
			// Real time is used, so fades still run when timeScale is zero. With delay 0.5 and
			// duration 0.5, alpha is halfway 0.75 s after the fade starts.
			float elapsedTime = Mathf.Max(0f, Time.realtimeSinceStartup - lastFadeStart - currentFadeDelay);
			float fadeValue = Mathf.Clamp(elapsedTime / currentFadeDuration, 0f, 1f);

			// Once fadeValue reaches 1, currentAlpha equals targetAlpha and Update stops calling
			// this.
			currentAlpha = Mathf.Lerp(lastTargetAlpha, targetAlpha, fadeValue);

			SetCrosshairAlpha(currentAlpha);
		}

		void UpdateCrosshairPositionFromScope() {
			var arrowViewportPos = (Vector2)Camera.main.WorldToViewportPoint(playerWeapon.arrowSpawnTransform.position);
			
			crosshairRect.anchorMin = crosshairRect.anchorMax = arrowViewportPos;
		}
		
		void SetCrosshairAlpha(float alpha) {
			// The image tint only changes when enableGUICrosshair is set, but the scope lens
			// always follows the alpha.
			if(enableGUICrosshair)
				crosshairImage.color = new Color(1, 1, 1, alpha);
			
			scopeLens.SetScopeOpacity(alpha);
		}
		
		public void SetCrosshairVisible(bool visible, bool immediate = false) {
			float visibleA = visible ? 1f : 0f;
			
			currentFadeDuration = visible ? fadeInDuration : fadeOutDuration;
			currentFadeDelay = visible ? fadeInDelay : fadeOutDelay;
			
			if(immediate) {
				currentAlpha = lastTargetAlpha = targetAlpha = visibleA;
				SetCrosshairAlpha(visibleA);
			}
			else {
				// Starting from the current alpha means a fade that is reversed midway continues
				// smoothly instead of jumping.
				lastTargetAlpha = currentAlpha;
				targetAlpha = visibleA;

				lastFadeStart = Time.realtimeSinceStartup;
			}
		}
	}
}
