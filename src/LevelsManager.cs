/*
 * Owns the list of levels and the player's progress through it, stored in PlayerPrefs: a count of
 * finished levels, a failure count for the current level and the day a skip was last used.
 * Progress is linear, so a level's state follows from comparing its index with the finished count.
 * Finishing, skipping and failing update these values, and IsSkippable combines them with the
 * failure threshold from ModelManager.
 */
using UnityEngine;
using Common.Managers;
using Gameplay.Rules;
using System.Collections.Generic;
using System;

namespace Gameplay
{
    public class LevelsManager : Manager
    {
        private const string levelsFinishedKey = "levelsFinished";
        private const string failuresKey = "failures-for-current-level";
        private const string lastSkipDayKey = "last-skip-day-since-2015";
        private int currentLevelsFinished = 0;
        public int lastPlayedLevelNo = 0;

        public int levelsFinished
        {
            get
            {
                return this.currentLevelsFinished;
            }
        }

        public List<LevelConfig> levels = new List<LevelConfig>() { new LevelConfig() };

        public LevelConfig GetConfigWithNo(int levelNo)
        {
            // Level numbers are 1-based; a number past the end of the list gives null.
            var index = levelNo - 1;
            if (index < levels.Count)
            {
                return levels[index];
            }
            return null;
        }

        public LevelState GetStateFor(LevelConfig config)
        {
            // With 2 levels finished, indices 0 and 1 are FINISHED, 2 is AVAIBLE, and 3 or more
            // are BLOCKED.
            if (config.levelIndex < this.currentLevelsFinished)
            {
                return LevelState.FINISHED;
            }
            else if (config.levelIndex == this.currentLevelsFinished)
            {
                return LevelState.AVAIBLE;
            }
            return LevelState.BLOCKED;
        }

        public override void Init()
        {
            for (int i = 0; i < levels.Count; i++)
            {
                // Numbers come from list position, so reordering levels changes their numbers and
                // the saved progress they map to.
                levels[i].levelNo = i + 1;
            }

            this.currentLevelsFinished = PlayerPrefs.GetInt(levelsFinishedKey, 0);
        }

        public void FinishedLevel(LevelConfig config, Stats stats)
        {
            FinishIfLast(config.levelNo);

            // For levels with rankings, the passed time is turned into a score for the social
            // platform, and the raw time is also kept under the ranking ID.
            if (RankingsIdentifiers.RankingsEnabledForLevelNo(config.levelNo))
            {
                var socialManager = Manager.Get<SocialPlatformManager>();
                var rankingID = RankingsIdentifiers.RankingIdForLevelNo(config.levelNo);
                var scoreFromTime = RankingsHelper.TimeToScore(stats.passedTime);
                socialManager.social.SaveScore(rankingID, scoreFromTime);

                //this is for stats
                PlayerPrefs.SetFloat(rankingID, stats.passedTime);
            }
        }

        public void SkipLevel(int levelNo)
        {
            FinishIfLast(levelNo);
            int today = GetToday();
            PlayerPrefs.SetInt(lastSkipDayKey, today);
        }

        public void FailedLevel(LevelConfig levelConfig)
        {
            if (IsLevelUnfinished(levelConfig.levelNo))
            {
                PlayerPrefs.SetInt(failuresKey, PlayerPrefs.GetInt(failuresKey) + 1);
            }
        }

        private void FinishIfLast(int levelNo)
        {
            // Only a level beyond the finished count advances progress, so replaying a finished
            // level changes nothing. The count goes up by one, and the failure count resets.
            if (IsLevelUnfinished(levelNo))
            {
                this.currentLevelsFinished++;
                PlayerPrefs.SetInt(levelsFinishedKey, currentLevelsFinished);
                Manager.Get<StatsManager>().QuestCompleted(levelNo);
                PlayerPrefs.SetInt(failuresKey, 0);
            }
        }

        public bool IsSkippable(int levelNo)
        {
            bool levelIsUnfinished = IsLevelUnfinished(levelNo);
            // Needs strictly more failures than the threshold: with the default of 2, the third
            // failure makes the level skippable.
            bool failuresAreOK = PlayerPrefs.GetInt(failuresKey) > Manager.Get<ModelManager>().GetFailuresCountToSeeRewardedAd();
            bool notTodayUsed = !WasSkipUsedToday();

            Debug.LogWarning("No wiec, unfinished: " + levelIsUnfinished + " , failures: " + PlayerPrefs.GetInt(failuresKey) + " failuresOK: " + failuresAreOK + " , today: " + GetToday() + " lastSkipDay: " + PlayerPrefs.GetInt(lastSkipDayKey) + " notUsedToday: " + notTodayUsed);

            // All three must hold: the level is unfinished, failures exceed the threshold, and no
            // skip was used today.
            if (!levelIsUnfinished || !failuresAreOK)
            {
                return false;
            }
            else
            {
                return notTodayUsed;
            }
        }

        private bool IsLevelUnfinished(int levelNo)
        {
            return currentLevelsFinished < levelNo;
        }

        private bool WasSkipUsedToday()
        {
            int today = GetToday();
            int lastSkipUsed = PlayerPrefs.GetInt(lastSkipDayKey);
            // SkipLevel stores the same day number, so equality means a skip was used today; with
            // no stored value, GetInt returns 0.
            return today == lastSkipUsed;
        }

        private int GetToday()
        {
            DateTime beginOfTimeForMe = new DateTime(2015, 1, 1);
            return DateTimeExtensions.GetDaysSince(beginOfTimeForMe);
        }

        public enum LevelState { BLOCKED, AVAIBLE, FINISHED }
    }

}
