/*
 * Looks up display texts by key in a fixed English table; a key missing from the table comes back
 * as it is, so "Score" gives "Score".
 */
using System.Collections.Generic;

/// <summary>
/// The English texts of the game-over dialog's labels.
/// </summary>
public static class LanguageLoader {

	private static Dictionary<string, string> mEnglish = new Dictionary<string, string> ()
	{
		{ "Name", "Name" },
		{ "Best_Score", "Best Score" },
		{ "CurrentScore", "Current Score" },
		{ "level_completed", "Level Completed" },
		{ "game_over", "Game Over" },
		{ "CountryName", "Country" }
	};

	public static string get_translation_by_key(string aKey)
	{
		string lText;
		return mEnglish.TryGetValue (aKey, out lText) ? lText : aKey;
	}
}
