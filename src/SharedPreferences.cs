/// <summary>
/// PlayerPrefs key names. Each plain key is its own name; the per-restaurant tables hold keys built
/// from the table name and the indexes, e.g. "restaurantAndLevels_2_5".
/// </summary>
public static class SharedPreferences {

	// Stored values with a meaning of their own. boolFalse is also "no stars" and column 0; a locked
	// level reads below it.
	public enum SharedPrefs
	{
		/// <summary>
		/// These values are compared with PlayerPrefs ints. MainGameController.EndLevel unlocks
		/// level L+1 of a restaurant only when its stored value equals levelLocked (-1), and it
		/// writes boolFalse (0) over it. A key that was never written reads 0 through GetInt's
		/// default, so that level already counts as unlocked unless -1 was stored first.
		/// </summary>
		emptyInt = 0,
		boolFalse = 0,
		boolTrue = 1,
		levelLocked = -1
	}

	//Score
	public const string coinsCount = "coinsCount";
	public const string diamondsCount = "diamondsCount";
	public const string xpCount = "xpCount";

	//Sound
	public const string musicVolumn = "musicVolumn";
	public const string effectsVolumn = "effectsVolumn";

	//Store and rating
	public const string removeAds = "removeAds";
	public const string canRate = "canRate";

	//Ads
	public const string didSBRFinish = "didSBRFinish";
	public const string CBEnabled = "CBEnabled";
	public const string ALEnabled = "ALEnabled";
	public const string LBEnabled = "LBEnabled";
	public const string UVEnabled = "UVEnabled";
	public const string LBVEnabled = "LBVEnabled";
	public const string currentGameAdsCounter = "currentGameAdsCounter";
	public const string videoAdCounter = "videoAdCounter";
	public const string showThreeAds = "showThreeAds";
	public const string adThreeID = "adThreeID";
	public const string adFourID = "adFourID";

	//Restaurants map
	public const string mapControllerLoadingFirstTime = "mapControllerLoadingFirstTime";
	public const string latestUnlockedRestaurant = "latestUnlockedRestaurant";
	public const string isRestaurant0Unlocked = "isRestaurant0Unlocked";
	public const string isRestaurant1Unlocked = "isRestaurant1Unlocked";
	public const string isRestaurant2Unlocked = "isRestaurant2Unlocked";
	public const string isRestaurant3Unlocked = "isRestaurant3Unlocked";
	public const string isRestaurant4Unlocked = "isRestaurant4Unlocked";

	//Daily reward
	public const string dailyLoginSavedDate = "dailyLoginSavedDate";
	public const string dailyLoginDayNumber = "dailyLoginDayNumber";
	public const string recievedDailyReward = "recievedDailyReward";

	//Levels and kitchen upgrades
	public const string levels1stOrder = "levels1stOrder";
	public const string allLevelsOfRestaurantsInitiallyLocked = "allLevelsOfRestaurantsInitiallyLocked";
	public const string upgradeFrom = "upgradeFrom";

	//Per restaurant key tables, filled below
	public static readonly string[,] restaurantAndLevels = new string[GameData.totalRestaurants, GameData.totalLevels];
	public static readonly string[,] mainIngredientsMaxCounts = new string[GameData.totalRestaurants, 4];
	public static readonly string[,] sideOrderMaxCounts = new string[GameData.totalRestaurants, 1];
	public static readonly string[,] drinksMaxCounts = new string[GameData.totalRestaurants, 3];
	public static readonly string[,] specialUpgrades = new string[GameData.totalRestaurants, 4];
	/// <summary>
	/// MainGameController reads column 0 as the basic tutorial's completion and column 1 as the
	/// dressing tutorial's, with 1 meaning completed.
	/// </summary>
	public static readonly string[,] tutorialCompleted = new string[GameData.totalRestaurants, 3];
	/// <summary>
	/// One key per restaurant with a single index, for example "individualRestaurantsXp_3".
	/// OrderPaid adds 1 to the selected restaurant's key for each paid order.
	/// </summary>
	public static readonly string[] individualRestaurantsXp = new string[GameData.totalRestaurants];

	/// <summary>
	/// A static constructor runs before the class is first used, so these tables are filled before
	/// any key in them is read. readonly fixes only the array references, not their contents.
	/// </summary>
	static SharedPreferences () {
		FillKeys (restaurantAndLevels, "restaurantAndLevels");
		FillKeys (mainIngredientsMaxCounts, "mainIngredientsMaxCounts");
		FillKeys (sideOrderMaxCounts, "sideOrderMaxCounts");
		FillKeys (drinksMaxCounts, "drinksMaxCounts");
		FillKeys (specialUpgrades, "specialUpgrades");
		FillKeys (tutorialCompleted, "tutorialCompleted");
		for (int r = 0; r < individualRestaurantsXp.Length; r++) {
			individualRestaurantsXp[r] = "individualRestaurantsXp_" + r;
		}
	}

	/// <summary>
	/// Builds name_row_column for every cell, taking rows from dimension 0 and columns from
	/// dimension 1. For example, in mainIngredientsMaxCounts, row 1 column 3 gives
	/// "mainIngredientsMaxCounts_1_3".
	/// </summary>
	static void FillKeys (string[,] table, string name) {
		for (int r = 0; r < table.GetLength (0); r++) {
			for (int c = 0; c < table.GetLength (1); c++) {
				table[r, c] = name + "_" + r + "_" + c;
			}
		}
	}
}
