/*
 * Drives the player's weapon through parameters on a child Animator, plus a child legacy Animation
 * that plays the reload clip, while keeping a shot counter that starts at -6 and counts up. Each
 * Shoot raises the counter and writes it to "Shoot Reload". InformShootDone, called after a shot,
 * starts the reload once the counter reaches zero, and the reload puts it back to -6. ReadyForAim
 * reads that same parameter, so aiming is allowed only while it is negative.
 */
using Gameplay.Player;
using UnityEngine;

namespace Gameplay.Player {
public class PlayerWeaponAnimator : MonoBehaviour {

	Animator foundAnimator;
	Animation foundAnimation;

	/// <summary>
	/// The first Animator in this object or its children is found on first use and cached, and it
	/// is looked up again if the cached one is destroyed.
	/// </summary>
	Animator animator {
		get {
			if (foundAnimator == null) {
				foundAnimator = gameObject.GetComponentInChildren<Animator>();
			}
			return foundAnimator;
		}
	}

	Animation gunReloadAnimation {
		get {
			if (foundAnimation == null) {
				foundAnimation = gameObject.GetComponentInChildren<Animation>();
			}
			return foundAnimation;
		}
	}

	/// <summary>
	/// Six Shoot calls take this from -6 to 0, and the reload then starts.
	/// </summary>
	private int ammoLeft = -6;


	/* 
	#################################################
	BEGIN: External API
	#################################################
	*/
	public void Reset() {
		ammoLeft = -6;
		InformShootDone();
		Unaim();
		ShowWeapon();
		RestartReloadAnimation();
		animator.SetTrigger("Reset");
		animator.SetBool("Shoot",false);
	}

	public bool ReadyForAim() {
		return animator.GetInteger("Shoot Reload")<0;
	}

	public void Aim() {
        animator.SetBool("Aim",true);
	}

	public void Unaim() {
		animator.SetBool("Aim",false);
	}


	public bool ReadyToShoot() {
		return animator.GetCurrentAnimatorStateInfo(0).IsName("aiming");
	}

	public bool CanApplyZoomIn() {
		return
			animator.GetCurrentAnimatorStateInfo(0).IsName("aiming") ||
			animator.GetCurrentAnimatorStateInfo(0).IsName("aim");
	}

	public void Shoot() {
		ammoLeft++;
		animator.SetInteger("Shoot Reload",ammoLeft);
		animator.SetBool("Shoot",true);
	}

	public void ShowWeapon() {
		animator.SetBool("Visible",true);
	}

	public void HideWeapon() {
		animator.SetBool("Visible",false);
	}

	public void InformShootDone() {
		if (ammoLeft==0) {
			PlayReloadAnimation();
		}
		animator.SetBool("Shoot",false);
		animator.SetInteger("Shoot Reload",ammoLeft);
	}

	public void PlayReloadAnimation() {
		gunReloadAnimation["armsWeaponReload"].speed = 1;
		gunReloadAnimation.Play();
		ammoLeft = -6;
		animator.SetBool("Shoot",false);
	}

	public void RestartReloadAnimation() {
		gunReloadAnimation.Play();
		gunReloadAnimation["armsWeaponReload"].speed = -1;
		gunReloadAnimation["armsWeaponReload"].time = 0;
	}

}

}
