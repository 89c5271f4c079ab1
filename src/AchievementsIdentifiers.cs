/*
 * Maps each achievement kind to a fixed string identifier. Callers pass an AchievementType and get
 * back the matching ID string.
 */
namespace Gameplay
{
    public static class AchievementsIdentifiers
    {
        public static string AchievementIdForType(AchievementType type)
        {
            switch (type)
            {
                case AchievementType.FINISHED_FIRST_LEVEL:
                // The default label shares the first-level branch, so a value outside the enum,
                // such as (AchievementType)99, returns the first-level ID instead of throwing.
                default:
                    return "ACHIEVEMENT_ID_FINISHED_FIRST_LEVEL";

                case AchievementType.FINISHED_THIRD_LEVELS:
                    return "ACHIEVEMENT_ID_FINISHED_THIRD_LEVELS";


                case AchievementType.FINISHED_HALF_LEVELS:
                    return "ACHIEVEMENT_ID_FINISHED_HALF_LEVELS";


                case AchievementType.FINISHED_ALL_LEVELS:
                    return "ACHIEVEMENT_ID_FINISHED_ALL_LEVELS";


                case AchievementType.TWO_MAX_POINTS_IN_ONE_SESSION:
                    return "ACHIEVEMENT_ID_TWO_MAX_POINTS_IN_ONE_SESSION";


                case AchievementType.ONLY_MISSES_IN_ONE_SESSION:
                    return "ACHIEVEMENT_ID_ONLY_MISSES_IN_ONE_SESSION";


                case AchievementType.LAST_SECOND_SUCCESS:
                    return "ACHIEVEMENT_ID_LAST_SECOND_SUCCESS";
            }

        }


        /// <summary>
        /// Because this enum is nested in the static class, outside code refers to it as
        /// AchievementsIdentifiers.AchievementType.
        /// </summary>
        public enum AchievementType
        {
            FINISHED_FIRST_LEVEL,
            FINISHED_THIRD_LEVELS,
            FINISHED_HALF_LEVELS,
            FINISHED_ALL_LEVELS,
            TWO_MAX_POINTS_IN_ONE_SESSION,
            ONLY_MISSES_IN_ONE_SESSION,
            LAST_SECOND_SUCCESS,
        }
    }
}
