#define SocialPlatformManager_PRESENT
using UnityEngine;
using Common.Managers;
using Common.Managers.Audio;
using Gameplay;
using Gameplay.Rules;

#if SocialPlatformManager_PRESENT
using Gameplay.Enemies;
#endif

namespace Gameplay
{

    public class AchievementsManager : Manager
    {

#if SocialPlatformManager_PRESENT
        private SocialPlatformManager socialPlatformManager;

        //number of consecutive best target hits in one play session
        private int maxPointsInOneSession;

        //if player hit any target even once in this play session
        private bool hitEvenOnceInOneSession;

        public override void Init()
        {
            socialPlatformManager = Manager.Get<SocialPlatformManager>();
        }

        public void NotifyNewSession()
        {
            maxPointsInOneSession = 0;
            hitEvenOnceInOneSession = false;
        }

        public void NotifyLevelFinished(int levelNo, bool success)
        {
            if (!hitEvenOnceInOneSession)
            {
                Achieve(AchievementsIdentifiers.AchievementType.ONLY_MISSES_IN_ONE_SESSION);
            }

            if (success)
            {
                RulesManager rulesManager = Manager.Get<RulesManager>();

                if (rulesManager.stats.remainingTime < 2f)
                {
                    Achieve(AchievementsIdentifiers.AchievementType.LAST_SECOND_SUCCESS);
                }

                LevelsManager levelsManager = Manager.Get<LevelsManager>();

                int oneThirdOfLevelCount = levelsManager.levels.Count / 3;
                int halfOfLevelCount = levelsManager.levels.Count / 2;
                int levelCount = levelsManager.levels.Count;
                if (levelNo == 1)
                {
                    Achieve(AchievementsIdentifiers.AchievementType.FINISHED_FIRST_LEVEL);
                } else if (levelNo == oneThirdOfLevelCount)
                {
                    Achieve(AchievementsIdentifiers.AchievementType.FINISHED_THIRD_LEVELS);
                } else if (levelNo == halfOfLevelCount)
                {
                    Achieve(AchievementsIdentifiers.AchievementType.FINISHED_HALF_LEVELS);
                } else if (levelNo == levelCount)
                {
                    Achieve(AchievementsIdentifiers.AchievementType.FINISHED_ALL_LEVELS);
                }
            }
        }

        public void NotifyHit(int points)
        {
            hitEvenOnceInOneSession = true;

            if (points == MonoBehaviourSingleton<GlobalConfig>.get.bestTargetPoints)
            {
                maxPointsInOneSession++;

                if (maxPointsInOneSession == 2)
                {
                    Achieve(AchievementsIdentifiers.AchievementType.TWO_MAX_POINTS_IN_ONE_SESSION);
                }
            } else
            {
                maxPointsInOneSession = 0;
            }
        }

        public void NotifyMiss()
        {
            maxPointsInOneSession = 0;
        }

        private void Achieve(AchievementsIdentifiers.AchievementType type)
        {
            string achievementId = AchievementsIdentifiers.AchievementIdForType(type);
            socialPlatformManager.social.ReportProgress(achievementId, 100);
        }
#endif
    }
}
