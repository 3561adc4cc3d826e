using UnityEngine;

/// <summary>
/// The game's data: the result of the level being played, and what is saved in PlayerPrefs (coins,
/// item stock, each level's best score and stars).
/// </summary>
public static class GameData
{
	#region Public Variables

		public static LevelData CurrentLevelData = new LevelData();
		public static readonly CommonData CommonData = new CommonData();

	#endregion

	#region Public Methods

		/// <summary>
		/// Best score of the level at levelIndex, 0 for Level1 to 29 for Level30.
		/// </summary>
		public static int GetLevelScore(int levelIndex) {
			return PlayerPrefs.GetInt("Level" + levelIndex + "Score", 0);
		}

		public static Rating GetLevelStar(int levelIndex) {
			return (Rating)PlayerPrefs.GetInt("Level" + levelIndex + "Star", (int)Rating.ZeroStar);
		}

		/// <summary>
		/// The stars of the level before; the first level has none before it and counts as open.
		/// </summary>
		public static Rating GetPreviousLevelStar(int levelIndex) {
			return levelIndex == 0 ? Rating.OneStar : GetLevelStar(levelIndex - 1);
		}

		/// <summary>
		/// Keeps the best score and the best stars the level has had, and saves them.
		/// </summary>
		public static void SaveLevelResult(int levelIndex, int score, Rating star) {
			if (score > GetLevelScore(levelIndex)) {
				PlayerPrefs.SetInt("Level" + levelIndex + "Score", score);
			}
			if (star > GetLevelStar(levelIndex)) {
				PlayerPrefs.SetInt("Level" + levelIndex + "Star", (int)star);
			}
			PlayerPrefs.Save();
		}

	#endregion
}

/// <summary>
/// The result of the level being played.
/// </summary>
public class LevelData
{
	public int RatKillCount;
	public int FoodRemCount;
	public int LevelBonus;
	public Rating LevelRating;
}

/// <summary>
/// Coins, item stock and the level being played, kept in PlayerPrefs. A first run starts with the
/// defaults below, so that each HUD button and the store can be tried.
/// </summary>
public class CommonData
{
	public const int DefaultCurrencyBalance = 500;
	public const int DefaultItemStock = 3;

	public int CurrentLevel { get { return PlayerPrefs.GetInt("CurrentLevel", 1); } set { PlayerPrefs.SetInt("CurrentLevel", value); } }
	public int CurrencyBalance { get { return PlayerPrefs.GetInt("CurrencyBalance", DefaultCurrencyBalance); } set { PlayerPrefs.SetInt("CurrencyBalance", value); } }
	public int MP3s { get { return PlayerPrefs.GetInt("MP3s", DefaultItemStock); } set { PlayerPrefs.SetInt("MP3s", value); } }
	public int RMPs { get { return PlayerPrefs.GetInt("RMPs", DefaultItemStock); } set { PlayerPrefs.SetInt("RMPs", value); } }
	public int SpringTraps { get { return PlayerPrefs.GetInt("SpringTraps", DefaultItemStock); } set { PlayerPrefs.SetInt("SpringTraps", value); } }
	public int GlueTraps { get { return PlayerPrefs.GetInt("GlueTraps", DefaultItemStock); } set { PlayerPrefs.SetInt("GlueTraps", value); } }
	public int Mines { get { return PlayerPrefs.GetInt("Mines", DefaultItemStock); } set { PlayerPrefs.SetInt("Mines", value); } }
	public int Crackers { get { return PlayerPrefs.GetInt("Crackers", DefaultItemStock); } set { PlayerPrefs.SetInt("Crackers", value); } }

	public void SaveToPlayerPref()
	{
		PlayerPrefs.Save();
	}
}
