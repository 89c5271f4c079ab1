/*
 * A level has a leaderboard only when the social platform reports a logged-in player and the level
 * number is a multiple of four, and such levels from 4 to 40 map to their identifier strings.
 */
using Common.Managers;

namespace Gameplay {
	public static class RankingsIdentifiers {

		public static bool RankingsEnabledForLevelNo(int levelNo) {

			if (!Manager.Get<SocialPlatformManager>().social.isLoggedIn) return false;

		return levelNo % 4==0;
		}

		public static string RankingIdForLevelNo(int levelNo) {
			switch (levelNo) {
				case 4: return "LEADERBOARD_ID_LEVEL_4";
				case 8: return "LEADERBOARD_ID_LEVEL_8";
				case 12: return "LEADERBOARD_ID_LEVEL_12";
				case 16: return "LEADERBOARD_ID_LEVEL_16";
				case 20: return "LEADERBOARD_ID_LEVEL_20";
				case 24: return "LEADERBOARD_ID_LEVEL_24";
				case 28: return "LEADERBOARD_ID_LEVEL_28";
				case 32: return "LEADERBOARD_ID_LEVEL_32";
				case 36: return "LEADERBOARD_ID_LEVEL_36";
				case 40: return "LEADERBOARD_ID_LEVEL_40";
			}
			// Any other number, such as 0 or 44, falls back to level 4's identifier.
			return "LEADERBOARD_ID_LEVEL_4";
		}
	}
	

}
