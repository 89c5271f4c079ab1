/*
 * Turns a press on the analog stick into aiming, rotating and shooting. Each frame, unless input
 * is blocked or ammo has run out, a press while the weapon is ready starts the aim. Held motion
 * then rotates the weapon by the offset from the stick centre plus Perlin shake, and release
 * unaims and fires if the animator allows. touching carries this state between frames, and Player
 * reads it to skip the hit camera.
 */
using Common.Managers;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace Gameplay.Player {
	public class PlayerInput : MonoBehaviour {
		public AnalogController analog;
		public GameUI.SimpleRepeatButton analogStick;
		private Vector2? touchStart;
		private float touchStartTime;

		Player player;
		PlayerMainCamera playerCam;
		PlayerWeapon weapon;
		PlayerWeaponAnimator weaponAnimator;
		PlayerCrosshair crosshair;

		bool inputBlock;
		bool touching;

		public bool IsTouching() {
			return touching;
		}

		void Awake() {
			player = GetComponent<Player>();
			playerCam = GetComponent<PlayerMainCamera>();
			weapon = GetComponent<PlayerWeapon>();
			weaponAnimator = GetComponent<PlayerWeaponAnimator>();
			crosshair = GetComponent<PlayerCrosshair>();

			touching = false;
			inputBlock = false;

			// analog.center stays zero until AnalogController first handles a finger offset, so
			// Update re-reads it while the stored start is still zero.
			touchStart = analog.center;
		}

		public void Reset() {
			inputBlock = false;
			touching = false;
		}

		void Update() {
			if(touchStart == Vector2.zero && touchStart.HasValue) {
				touchStart = analog.center;
			}

			if(!inputBlock) {
				UpdateTouch();
			}
			
			// The gauge eases toward centre every frame, even while input is blocked.
			analog.SetGaugeCenterPositon();
		}

		void UpdateTouch() {
			if(!player.HasAmmo()) {
				return;
			}
			
			if(!touching) {
				if(weaponAnimator.ReadyForAim() && IsCorrectTouchDown()) {
					PerformTouchStart();
					StartAim();

					touching = true;
				}
			}
			else {
				bool correctTouchUp = IsCorrectTouchUp();

				if(!correctTouchUp) {
					PerformTouchContinue();
				}
				else {
					PerformTouchEnd();
					StartUnaim();
					// Aim is released even when the weapon is not ready to shoot; in that case no
					// arrow fires and no ammo is spent.
					if(weaponAnimator.ReadyToShoot()) {
						PerformShoot();
					}

					touching = false;
				}
			}
		}

		void StartAim() {
			weaponAnimator.Aim();
			crosshair.SetCrosshairVisible(true, false);
		}

		void StartUnaim() {
			weaponAnimator.Unaim();
			crosshair.SetCrosshairVisible(false, false);
		}

		bool IsCorrectTouchDown() {
			if(Input.GetMouseButtonDown(0)) {
				if (analogStick.pressed)
					return true;
			}

			return false;
		}

		bool TouchStartCorrect(Vector2 touchPos) {
			return analogStick.pressed;
		}

		bool IsCorrectTouchUp() {
			return Input.GetMouseButtonUp(0);
		}

		void PerformTouchStart() {
			touchStart = analog.center;
			touchStartTime = Time.time;
		}

		void PerformTouchContinue() {
			// The offset is in screen pixels from the stick centre captured when the touch
			// started.
			var offset = (Vector2)Input.mousePosition - touchStart.Value;
			
			analog.SetFingerOffset(offset);

			var touchFactorOffset = new Vector2(offset.x / Screen.width, offset.y / Screen.height);
			
			// Each axis is clamped by the room measured from the start point: x to ±(width −
			// start.x) / width and y to ±start.y / height. For example, a start of (480, 270) on
			// 1920×1080 limits x to ±0.75 and y to ±0.25.
			var clampedFactorOffset = new Vector2(
				Mathf.Clamp(touchFactorOffset.x, -(Screen.width - touchStart.Value.x) / Screen.width, (Screen.width - touchStart.Value.x) / Screen.width),
				Mathf.Clamp(touchFactorOffset.y, -(touchStart.Value.y / Screen.height), (touchStart.Value.y / Screen.height))
			);

			var rotationModifier = new Vector2(
				clampedFactorOffset.x * GlobalConfig.get.rotationSpeedX,
				clampedFactorOffset.y * GlobalConfig.get.rotationSpeedY
			);

			rotationModifier += GetCurrentShakeFactor();

			weapon.RotateFor(rotationModifier);
		}

		Vector2 GetCurrentShakeFactor() {
			var elapsedTime = Time.time - touchStartTime;

			var staticShake = GlobalConfig.get.weaponStaticShakeFactor;
			var shakeMaxVal = GlobalConfig.get.weaponMaxShakeSize;

			// Noise is sampled along a time-driven line from zero, so every new touch replays the
			// same shake pattern.
			var currentFactor = elapsedTime * staticShake;
			
			var result = new Vector2(
				Mathf.PerlinNoise(currentFactor, 0),
				Mathf.PerlinNoise(0, currentFactor)
			);

			// PerlinNoise returns values of roughly 0 to 1. Mapping them to −1 to 1 and scaling by
			// staticShake × shakeMaxVal sets the shake amplitude.
			result = result * 2f - Vector2.one;
			result *= staticShake * shakeMaxVal;
			
			return result;
		}

		Vector2 GetFactorTouchPos(Vector2 touchPos) {
			return new Vector2(
				touchPos.x / Screen.width,
				touchPos.y / Screen.height
			);
		}

		void PerformTouchEnd() {
			// The touch origin goes back to the stick centre while the weapon returns to its start
			// rotation.
			touchStart = analog.center;

			weapon.WaitAndRotateToStart();
		}

		void PerformShoot() {
			player.Shoot();
			playerCam.cameraShakeModifier.StartShake();
		}
    }
}
