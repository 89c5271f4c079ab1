/*
 * Sets the main camera's rotation and field of view on every physics step. Rotation is the
 * combined result of a lerp effect and a shake effect held in a RotationEffectsController. It is
 * then tilted by an amount taken from the weapon's rotation factors and how far the FOV is zoomed.
 * Zoom starts and stops by polling the weapon animator and eases between the configured main and
 * zoom FOVs, copying the result to the optional extra camera.
 */
using Common.Behaviours.RotationEffects;
using Common.Utils;
using UnityEngine;

namespace Gameplay.Player {
	public class PlayerMainCamera : MonoBehaviour {
		public Camera mainCamera;
		public Camera additionalCamera;

		public LerpRotationEffect aimRotateModifier = new LerpRotationEffect();
		public ShakeRotationModifier cameraShakeModifier = new ShakeRotationModifier();
		
		private PlayerWeapon weapon;
		private PlayerWeaponAnimator weaponAnimator;

		private bool fovZooming = false;
		private float targetFov;
		private float zoomStartTime;
		private float zoomDuration;
		private EaseType easeType;

		private RotationEffectsController rotationsController;
		
		void Awake() {
			weapon = GetComponent<PlayerWeapon>();
			weaponAnimator = GetComponent<PlayerWeaponAnimator>();
			
			rotationsController = new RotationEffectsController(false);
			
			rotationsController.AddModifier((int)PlayerMainCameraRotationModifierType.Lerp, aimRotateModifier);
			rotationsController.AddModifier((int)PlayerMainCameraRotationModifierType.Shake, cameraShakeModifier);

			FovStartZoomOut();
		}

		void FixedUpdate() {
			// fovZooming keeps the zoom timer from restarting on every step while the animator
			// state is unchanged.
			if(weaponAnimator.CanApplyZoomIn() && !fovZooming) {
				FovStartZoomIn();
			}
			else if(!weaponAnimator.CanApplyZoomIn() && fovZooming) {
				FovStartZoomOut();
			}

			if(mainCamera.fieldOfView != targetFov) {
				FovUpdateZoom();
			}


			Debug.Log(mainCamera.transform.rotation);
			Debug.Log(rotationsController.CalculateCurrentRotation());
			mainCamera.transform.localRotation = rotationsController.CalculateCurrentRotation();
			AddFovModifierToCamera();
		}

		void FovStartZoomIn() {
			zoomStartTime = Time.time;
			zoomDuration = GlobalConfig.get.cameraFovZoomInDuration;
			easeType = GlobalConfig.get.cameraFovZoomInEaseType;
			fovZooming = true;
			targetFov = GlobalConfig.get.cameraFovZoom;
		}

		void FovStartZoomOut() {
			zoomStartTime = Time.time;
			zoomDuration = GlobalConfig.get.cameraFovZoomOutDuration;
			easeType = GlobalConfig.get.cameraFovZoomOutEaseType;
			fovZooming = false;
			targetFov = GlobalConfig.get.cameraFovMain;
		}

		void FovUpdateZoom() {
			float rawZoomValue = Mathf.Clamp((Time.time - zoomStartTime) / zoomDuration, 0, 1f);

			if(fovZooming) {
				// A single ease runs from zoom FOV to main FOV, and zoom-in plays it backwards. At
				// the start of a zoom-in, progress 0 gives the main FOV, and progress 1 gives the
				// zoom FOV.
				rawZoomValue = 1f - rawZoomValue;
			}
			
			float fov = Easing.Ease(easeType, GlobalConfig.get.cameraFovZoom, GlobalConfig.get.cameraFovMain, rawZoomValue);
			mainCamera.fieldOfView = fov;
			
			if(additionalCamera != null)
				additionalCamera.fieldOfView = fov;
		}
		
		void AddFovModifierToCamera() {
			var fovDif = GlobalConfig.get.cameraFovMain - mainCamera.fieldOfView;
			// The tilt grows with zoom depth and is zero at the main FOV. For example, main 60 and
			// current 40 give up to 10° on x, scaled by the weapon's x factor.
			var maxValueRotX = (GlobalConfig.get.cameraFovMain - mainCamera.fieldOfView) / 2f;
			// The y factor is scaled by 2.5 minus the aspect ratio, so wider screens get less yaw;
			// an aspect of 1.78 gives 0.72.
			var currRotationFactor = weapon.GetCurrentYRotationFactor() * (2.5f - mainCamera.aspect);
			var rotationXFactor = weapon.GetCurrentXRotationFactor();

			var mod = Quaternion.Euler(new Vector3(
				maxValueRotX * rotationXFactor,
				fovDif * currRotationFactor,
				0
			));

			// This is applied on top of the effects rotation written earlier in the same step, so
			// it does not build up across steps.
			mainCamera.transform.localRotation = mod * mainCamera.transform.localRotation;
		}
	}
}
