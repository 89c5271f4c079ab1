/*
 * Serializable settings for one level: scene, wind, enemy spawns, and its win and lose rules.
 * LevelsManager fills in levelNo from list position, and the derived index, tutorial flag and icon
 * path depend on it or on sceneName.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Gameplay.Enemies;
using Gameplay.Rules;

namespace Gameplay
{
    [Serializable]
    public class LevelConfig
    {
        /// <summary>
        /// For sceneName Scene0 the icon path is Locations/Scene0/Icon.
        /// </summary>
        public string pathToIcon { get { return "Locations/" + this.sceneName + "/Icon"; } }
        public string sceneName = "Scene0";
        [Range(-1f, 1f)]
        public float wind;
        public List<EnemiesSpawnConfiguration> enemies = new List<EnemiesSpawnConfiguration>();
        public SerializedLevelWinRule winRule;
        public SerializedLevelLoseRule loseRule;

        public bool canDie;

        [HideInInspector]
        public int levelNo;

        public int levelIndex { get { return this.levelNo - 1; } }
        public bool showsTutorial { get { return this.levelNo == 1; } }

        [HideInInspector]
        public float editorHeight = 16;

        public List<Rule> GetWinRules()
        {
            var rules = new List<Rule>();
            rules.Add(winRule.GetRule());
            return rules;
        }

        /// <summary>
        /// Lose rules are the configured one, then DieRule only when canDie, then OutOfTargetsRule
        /// in every case.
        /// </summary>
        public List<Rule> GetLoseRules()
        {
            var rules = new List<Rule>();
            rules.Add(loseRule.GetRule());
            if (canDie)
            {
                rules.Add(new DieRule());
            }
            rules.Add(new OutOfTargetsRule());
            return rules;
        }
    }
}
