/// <summary>
/// Gathers seven achievement and ten leaderboard identifier strings as public constants, so other
/// code refers to a named field instead of repeating each literal ID.
/// </summary>
public static class GooglePlayGamesConstants{
	/// <summary>
	/// Because these are const fields, their values are copied into calling code at compile time,
	/// so changing one means rebuilding every caller.
	/// </summary>
	public const string achievement_bulls_eye = "ACHIEVEMENT_ID_BULLS_EYE";
	/// <summary>
	/// Leaderboard fields cover only levels that are multiples of four, from 4 to 40, and are not
	/// listed in numeric order.
	/// </summary>
	public const string leaderboard_level_36 = "LEADERBOARD_ID_LEVEL_36";
	public const string achievement_thank_you_please_come_again = "ACHIEVEMENT_ID_THANK_YOU_PLEASE_COME_AGAIN";
	public const string achievement_django_is_that_you = "ACHIEVEMENT_ID_DJANGO_IS_THAT_YOU";
	public const string leaderboard_level_4 = "LEADERBOARD_ID_LEVEL_4";
	public const string achievement_heart_attack = "ACHIEVEMENT_ID_HEART_ATTACK";
	public const string leaderboard_level_8 = "LEADERBOARD_ID_LEVEL_8";
	public const string achievement_facepalm = "ACHIEVEMENT_ID_FACEPALM";
	public const string leaderboard_level_32 = "LEADERBOARD_ID_LEVEL_32";
	public const string leaderboard_level_28 = "LEADERBOARD_ID_LEVEL_28";
	public const string leaderboard_level_16 = "LEADERBOARD_ID_LEVEL_16";
	public const string leaderboard_level_20 = "LEADERBOARD_ID_LEVEL_20";
	public const string leaderboard_level_40 = "LEADERBOARD_ID_LEVEL_40";
	public const string achievement_half_man_half_game = "ACHIEVEMENT_ID_HALF_MAN_HALF_GAME";
	public const string leaderboard_level_24 = "LEADERBOARD_ID_LEVEL_24";
	public const string achievement_rookie_balboa = "ACHIEVEMENT_ID_ROOKIE_BALBOA";
	public const string leaderboard_level_12 = "LEADERBOARD_ID_LEVEL_12";
}
