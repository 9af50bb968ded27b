/// <summary>
/// Fixed game numbers: restaurants, levels, level time, missions and restaurant unlock prices.
/// </summary>
public static class GameData {

	public const int totalRestaurants = 5;	//buildings 0 to 4
	public const int totalLevels = 10;

	public const int timePerLevel = 150;	//seconds (2 minutes 30 seconds)

	// The level that introduces the first main dish dressing (and its tutorial).
	public const int unlockMainDishDressing1AtLevel = 2;

	// [level, 0]: money to earn in that level.
	public static readonly int[,] levelMissionsRequirement = new int[totalLevels, 1] {
		{ 20 },
		{ 30 },
		{ 40 },
		{ 50 },
		{ 60 },
		{ 70 },
		{ 80 },
		{ 90 },
		{ 100 },
		{ 120 }
	};

	// [restaurant, 0 xp | 1 coins | 2 diamonds] needed to unlock it; restaurant 0 is free.
	public static readonly int[,] unlockRestaurantsRequirements = new int[totalRestaurants, 3] {
		{ 0, 0, 0 },
		{ 100, 1000, 5 },
		{ 250, 2500, 10 },
		{ 500, 5000, 20 },
		{ 1000, 10000, 40 }
	};
}
