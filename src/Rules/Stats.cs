/*
 * Holds the changeable counters for a level; ShootingManager adds points and kills here through
 * the rules manager.
 */
using Gameplay.Rules;
using UnityEngine;

namespace Gameplay.Rules {
	public class Stats {

		// Empty constructor to prevent compiler warnings.
		public Stats() {}

		public float maxTime;
		public float remainingTime;
		public float passedTime {
			get {return maxTime - remainingTime;}
		}

		public int remainingAmmo;
		public int maxAmmo;
		public int points;
		public int targetPoints;
		public int kills;
		public int targetKills;
		public int hp;
		public int remainingTargets;

		public void Clear() {
			// Limits and targets are set to their maximum values while counters start at zero, so
			// right after Clear passedTime is 0 because maxTime equals remainingTime.
			maxTime = remainingTime = float.MaxValue;
			remainingAmmo = maxAmmo = int.MaxValue;
			points = 0;
			targetPoints = int.MaxValue;
			kills = 0;
			targetKills = int.MaxValue;
			hp = int.MaxValue;
			remainingTargets = 0;
		}
	}

}
