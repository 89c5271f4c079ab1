/*
 * Spawns arrow objects for shot requests, parents them to this manager and tracks them so Clear
 * can destroy them, and gives each arrow two callbacks: one for enemy hits and one for scenery
 * hits. An enemy hit damages the enemy, adds its points to the shared rule stats, counts a kill
 * only when the hit moves the enemy from alive to dead, and notifies achievements. A scenery hit
 * records a miss. Both paths play a surface sound chosen by the hit object's tag and pass a
 * ShootOutput to the shooter's optional callback. Init must run before RequestShoot or Clear,
 * because it creates the arrow list and fetches the managers.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.Managers;
using Gameplay.Audio;
using Common.Managers.Audio;
using Gameplay.Enemies;
using Gameplay.Player;
using Gameplay.Rules;

namespace Gameplay.Player {

	public class ShootingManager : Manager {

		public delegate void OnHit(ShootOutput output);

		public class ShootInput {
			public Vector3 position;
			public Vector3 direction;
			public float wind;
			public float speed;
			public OnHit onHitCallback;
		}

		public class ShootOutput {
			public bool gotEnemy;
			public Vector3 hitPosition;
			public Vector3 hitDir;
			/// <summary>
			/// -1 means no points to show, for scenery hits and when the rules hide points.
			/// </summary>
			public int points = -1;
		}

		public GameObject arrowPrefab;
		private List<GameObject> spawnedArrows;

		public Sound soundConfig;

		private AchievementsManager achievementsManager;

		private RulesManager rulesManager;


		/* 
		#################################################
		BEGIN: Initialization
		#################################################
		*/
		public override void Init () {
			// We should use the Get<T>() method instead of calling
			// the FindObjectOfType<T>() method in Awake, as it may
			// lead to a race condition and result in a NULL Reference.
			rulesManager = Manager.Get<RulesManager>();
			achievementsManager = Manager.Get<AchievementsManager>();
			spawnedArrows = new List<GameObject>();
		}

		public void Clear() {
			foreach (var arrow in spawnedArrows) {
				Destroy(arrow);
			}
			spawnedArrows.Clear();

		}

		/* 
		#################################################
		BEGIN: External API
		#################################################
		*/

		public void RequestShoot (ShootInput input) {
			// spawn authoritative arrow
			Quaternion rotation = Quaternion.LookRotation (input.direction, Vector3.up);
			GameObject arrowGO = arrowPrefab.Spawn(
				position: input.position,
				rotation: rotation
			);

		
			Arrow arrow = arrowGO.GetComponent<Arrow>();
			// Passing true keeps the world position and rotation it was spawned with.
			arrow.transform.SetParent(this.transform, true);

			arrow.Go(input, OnHitEnemy, OnHitScenery);
			spawnedArrows.Add(arrow.gameObject);
		}

		private void OnHitEnemy(ShootInput input, Arrow.HitInfo hitInfo) {
			Enemy enemy = hitInfo.hitGameObject.GetComponentInParent<Enemy>();
			// Read before GotHit so that a kill is counted only on the alive-to-dead change; a hit
			// on an already dead enemy still adds points but no kill.
			bool wasDead = enemy.isDead;
			enemy.GotHit(hitInfo.hitPoint,hitInfo.hitDir);
			bool isDead = enemy.isDead;
			PlaySound(hitInfo);

			int points = enemy.GetPointsForHitIn(hitInfo.hitPoint);
			achievementsManager.NotifyHit(points);

			rulesManager.stats.points += points;
			if (!wasDead) {
				if (isDead) {
					rulesManager.stats.kills++;
				}
			}
			// If the rules say we can show points...
			if (rulesManager.ShowsPoints()) {
				CallCallback(input,hitInfo,points,true);
			} else {
				CallCallback(input,hitInfo,-1,false);
			}
		}

		private void OnHitScenery(ShootInput input, Arrow.HitInfo hitInfo) {
			achievementsManager.NotifyMiss();
			PlaySound(hitInfo);
			CallCallback(input,hitInfo,-1,false);
		}

		private void CallCallback(ShootInput input, Arrow.HitInfo hitInfo, int points, bool gotEnemy) {
			ShootOutput output = new ShootOutput {
				gotEnemy = gotEnemy,
				points = points,
				hitPosition = hitInfo.hitPoint,
				hitDir = hitInfo.hitDir
			};
			if (input.onHitCallback!=null) {
				input.onHitCallback(output);
			}
		}

		private void PlaySound(Arrow.HitInfo info) {
			// Any tag not listed below, including untagged objects, keeps the dirt sound.
			var hitKey = GameSound.HIT_DIRT;

			string colliderTag = info.hitGameObject.tag;

			switch (colliderTag) {
			case "Water":
				hitKey = GameSound.HIT_WATER;
				break;
			case "Stone":
				hitKey = GameSound.HIT_STONE;
				break;
			case "Wood":
				hitKey = GameSound.HIT_WOOD;
				break;
			case "Flesh":
				hitKey = GameSound.HIT_FLESH;
				break;
			}


			if (soundConfig!=null) {
				// The one Sound object gets a new clip on each hit before it plays at the arrow's
				// transform.
				soundConfig.clip = Manager.Get<ClipsManager>().GetClipFor(hitKey);
				soundConfig.Play(info.arrow.transform);
			}
		}

		public GameObject bulletHolePrefab;

		public void SpawnBulletHole(Collision collision)
		{
			GameObject hole=Instantiate(bulletHolePrefab);
			hole.transform.parent=collision.collider.transform;
			// Uses only the first contact and lifts the hole 0.1 units off the surface along the
			// normal; parenting to the hit collider makes it move with that object.
			hole.transform.position=collision.contacts[0].point + collision.contacts[0].normal*0.1f;
			hole.transform.rotation=Quaternion.LookRotation(collision.contacts[0].normal);
		}

	}

}
