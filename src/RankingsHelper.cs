/*
 * Converts between times in seconds and integer scores at millisecond resolution, and formats
 * times as minutes and seconds.
 */
using UnityEngine;

namespace Gameplay {
    public static class RankingsHelper {
        public const float TIME_DIVIDER = 1000f;

        public static long TimeToScore(float time) {
            return Mathf.FloorToInt(time * TIME_DIVIDER);
        }

        public static float ScoreToTime(long score) {
            return score / TIME_DIVIDER;
        }

        public static string FormatTime(float time) {
            var seconds = Mathf.FloorToInt(time);
            // 125.7 s floors to 125, giving "02:05".
            return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
        }
    }
}
