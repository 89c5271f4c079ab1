/*
 * Coordinates the player's sibling components. On wake it caches them, switches them off, puts the
 * state machine into loading and counts a new session. ActivateWith places the player above a
 * spawn transform, stores the wind and re-enables input, cameras and weapon, and Deactivate turns
 * them off again. Shoot spends one ammo, plays the shot animation and hands a shot to
 * ShootingManager. The manager's OnHit callback then chooses between a points popup and the hit
 * camera.
 */
using Common.Managers;
using Common.Utils;
using Gameplay.States;
using Gameplay.Rules;
using UnityEngine;

namespace Gameplay.Player {
	public class Player : MonoBehaviourSingleton<Player> {
		public GameObject goActiveOnlyInGameplay;
		
		public float heightAboveGround = 1;
		
		PlayerInput playerInput;
		PlayerMainCamera playerMainCamera;
		PlayerHitCamera playerHitCamera;
		PlayerWeapon playerWeapon;
		PlayerWeaponAnimator playerWeaponAnimator;
		PlayerCrosshair playerCrosshair;

		RulesManager rulesManager;
		
		public bool initializedDuringThisSession { get; private set; }

		void Awake() {
			playerInput = GetComponent<PlayerInput>();
			playerMainCamera = GetComponent<PlayerMainCamera>();
			playerHitCamera = GetComponent<PlayerHitCamera>();
			playerWeapon = GetComponent<PlayerWeapon>();
			playerWeaponAnimator = GetComponent<PlayerWeaponAnimator>();
			playerCrosshair = GetComponent<PlayerCrosshair>();
			
			// The listed components stay disabled until ActivateWith turns them on.
			DisableAll();

			rulesManager = Manager.Get<RulesManager>();
			
			Manager.Get<StateMachineManager>().SetState<LoadingState>();

			PlayerSession.IncrementSessionNo();
		}

		void EnableAll() {
			playerInput.enabled = true;
			playerMainCamera.enabled = true;
			playerHitCamera.enabled = true;
			playerWeapon.enabled = true;
			playerWeaponAnimator.enabled = true;
			
			goActiveOnlyInGameplay.SetActive(true);
		}

		void DisableAll() {
			playerInput.enabled = false;
			playerMainCamera.enabled = false;
			playerHitCamera.enabled = false;
			playerWeapon.enabled = false;
			playerWeaponAnimator.enabled = false;
			
			goActiveOnlyInGameplay.SetActive(false);
		}

		public void ActivateWith(Transform positionTransform, float wind) {
			// The player is raised by heightAboveGround, for example 1 unit above the given
			// transform, and takes its rotation.
			transform.position = positionTransform.position + Vector3.up * heightAboveGround;
			transform.rotation = positionTransform.rotation;
			this.wind = wind;
			
			EnableAll();
			
			// The resets come after enabling, so touch and block state left from a previous round
			// is cleared.
			playerInput.Reset();
			playerWeaponAnimator.Reset();

			initializedDuringThisSession = true;
		}

		public void HideWeapon() {
			playerWeaponAnimator.RestartReloadAnimation();
			playerWeaponAnimator.HideWeapon();
		}

		public void Deactivate() {
			DisableAll();
		}

		public bool HasAmmo() {
			return rulesManager.stats.remainingAmmo > 0;
		}

		float wind;

		public void Shoot() {
			// Ammo is not checked here; PlayerInput calls HasAmmo before it can reach a shot.
			rulesManager.stats.remainingAmmo--;

			playerWeaponAnimator.Shoot();
			
			var shootManager = Manager.Get<ShootingManager>();
			
			// The direction is the camera ray through the arrow spawn's screen point, so the arrow
			// travels along the line of sight to the spawn point rather than along the weapon's
			// own facing.
			var arrowScreenPos = Camera.main.WorldToScreenPoint(playerWeapon.arrowSpawnTransform.position);
			var direction = Camera.main.ScreenPointToRay(arrowScreenPos).direction;

			var shootInput = new ShootingManager.ShootInput {
				position = playerWeapon.arrowSpawnTransform.position,
				direction = direction,
				wind = wind,
				speed = GlobalConfig.get.arrowShootPower,
				onHitCallback = OnHit
			};
			
			shootManager.RequestShoot(shootInput);
		}

		void OnHit(ShootingManager.ShootOutput output) {
			// The points popup appears for any scoring enemy hit, even when the hit camera is
			// skipped below.
			if(output.gotEnemy && output.points > 0) {
				playerHitCamera.ShowPoints(output.hitPosition, output.points);
			}

			// When score rules apply, or while the player is already pressing again, the hit
			// camera does not start.
			if(rulesManager.HasScoreRules())
				return;

			if (playerInput.IsTouching())
				return;
			
			if(output.gotEnemy && output.points > 0) {
				playerHitCamera.StartHitCameraWithPoints(output.hitPosition, Camera.main.transform.forward, output.points);
			}
			else {
				playerHitCamera.StartHitCamera(output.hitPosition, Camera.main.transform.forward);
			}
		}
	}
}
