/*
 * Drives the level-selection scene through LevelsController for each restaurant index. Each test
 * checks the popups, the saved progress per level and the scene that each button loads. Every test
 * starts with OpenLevels, which sets the static restaurant index before the scene starts and then
 * runs one frame so the controller's start-up has run. Progress lives in PlayerPrefs under
 * SharedPreferences.restaurantAndLevels[restaurant, level], where -1 means locked and 0 to 3 are
 * the stars earned. Tests call the controller's button handlers directly and read the results back
 * from canvas objects.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelsTests : GameTest
{
	static LevelsController OpenLevels (int restaurant)
	{
		// selectedRestaurant is static and is set before Scenes.Start, so the controller reads
		// this index during the frame that follows.
		MapController.selectedRestaurant = restaurant;
		Scenes.Start ("LevelsLayer");
		UnityHost.Frame ();
		return Find<LevelsController> ("LevelsController");
	}

	static string LevelInfo ()
	{
		return OnCanvas ("StartLevel-Popup/Background/LevelInfo-Label").GetComponent<Text> ().text;
	}

	// A level row as shown: "*" for each star switched on, "L" for the lock image.
	static string Row (int level)
	{
		// A child whose name contains "Lock" adds "L" whether or not it is active. Any other child
		// adds "*" only while active, so an unlocked level with no stars reads "".
		Transform stars = OnCanvas ("SelectLevel-Popup/Levels-ScrollRect/Content/" + level + "/Stars").transform;
		string shown = "";
		for (int i = 0; i < stars.childCount; i++) {
			GameObject child = stars.GetChild (i).gameObject;
			if (child.name.Contains ("Lock")) shown += "L";
			else if (child.activeSelf) shown += "*";
		}
		return shown;
	}

	[Theory]
	[InlineData (0, "0-FastFood-Restaurant")]
	[InlineData (1, "1-Bakery-Restaurant")]
	[InlineData (2, "2-Seafood-Restaurant")]
	[InlineData (3, "3-Pizza-Restaurant")]
	[InlineData (4, "4-Chinese-Restaurant")]
	public void SelectingALevelShowsItsMissionAndConfirmOpensTheRestaurant (int restaurant, string scene)
	{
		LevelsController levels = OpenLevels (restaurant);
		levels.SelectedLevel (0);
		// Selecting level 0 copies the timer and the row-0 mission requirement into
		// MainGameController's statics before any scene change.
		Assert.Equal (GameData.timePerLevel, MainGameController.gameTimer);
		Assert.Equal (GameData.levelMissionsRequirement [0, 0], MainGameController.mission);
		Assert.Equal ("You need to earn: $20\nTime: 2 minutes 30 seconds", LevelInfo ());
		Assert.False (OnCanvas ("SelectLevel-Popup").activeSelf);
		Assert.True (OnCanvas ("StartLevel-Popup").activeSelf);
		Assert.True (OnCanvas ("UpgradeKitchenPopup").activeSelf);

		// Confirm needs a frame to load the restaurant's scene, and the scene name follows the
		// restaurant index: for example, 3 gives "3-Pizza-Restaurant".
		levels.ConfirmStartButtonPressed ();
		UnityHost.Frame ();
		Assert.Equal (scene, Application.loadedLevelName);
		Assert.NotNull (GameObject.Find ("GameController"));
		Assert.False (LevelsController.isLevelSelectionScene);
	}

	[Fact]
	public void TheFirstRunLocksAllButLevel0OnceAndRowsShowStarsOrTheLock ()
	{
		OpenLevels (1);
		// 99 is a default that no saved value here could hold, so a missing key fails the check
		// instead of passing as 0 or -1.
		for (int r = 0; r < GameData.totalRestaurants; r++)
			for (int level = 0; level < GameData.totalLevels; level++)
				Assert.Equal (level == 0 ? 0 : -1, PlayerPrefs.GetInt (SharedPreferences.restaurantAndLevels [r, level], 99));
		Assert.Equal ("", Row (0));
		Assert.Equal ("L", Row (1));

		// Restaurant 1 gets two stars on level 0 and three on level 1. Reopening must keep the 3
		// instead of locking level 1 again.
		PlayerPrefs.SetInt (SharedPreferences.restaurantAndLevels [1, 0], 2);
		PlayerPrefs.SetInt (SharedPreferences.restaurantAndLevels [1, 1], 3);
		OpenLevels (1);
		Assert.Equal (3, PlayerPrefs.GetInt (SharedPreferences.restaurantAndLevels [1, 1]));
		Assert.Equal ("**", Row (0));
		Assert.Equal ("***", Row (1));
		Assert.Equal ("L", Row (2));
	}

	[Fact]
	public void ALockedLevelIsRefusedAndNextSelectsTheLastUnlockedOne ()
	{
		LevelsController levels = OpenLevels (0);
		// The timer is zeroed first, so an unchanged 0 after SelectedLevel(1) shows that the
		// locked level was refused outright.
		MainGameController.gameTimer = 0;
		levels.SelectedLevel (1);
		Assert.Equal (0, MainGameController.gameTimer);
		Assert.True (OnCanvas ("SelectLevel-Popup").activeSelf);
		Assert.False (OnCanvas ("StartLevel-Popup").activeSelf);
		Assert.False (OnCanvas ("UpgradeKitchenPopup").activeSelf);

		// Level 1 gets three stars and level 2 becomes unlocked with none, so NextClicked lands on
		// 2, the last unlocked level, with the row-2 mission and $40.
		PlayerPrefs.SetInt (SharedPreferences.restaurantAndLevels [0, 1], 3);
		PlayerPrefs.SetInt (SharedPreferences.restaurantAndLevels [0, 2], 0);
		levels.NextClicked ();
		Assert.Equal (2, LevelsController.selectedLevel);
		Assert.Equal (GameData.levelMissionsRequirement [2, 0], MainGameController.mission);
		Assert.Equal ("You need to earn: $40\nTime: 2 minutes 30 seconds", LevelInfo ());
	}

	[Fact]
	public void CrossesReturnToTheListKitchenUpgradesOpensItsPopupAndBackLoadsTheMap ()
	{
		LevelsController levels = OpenLevels (0);
		KitchenUpgradeController upgrades = Find<KitchenUpgradeController> ("KitchenUpgradeController");
		levels.SelectedLevel (0);
		// Closing the upgrade popup after a level is chosen leaves the list hidden; only
		// ConfirmCrossButtonPressed brings the list back.
		upgrades.CrossButton ();
		Assert.False (OnCanvas ("UpgradeKitchenPopup").activeSelf);
		Assert.False (OnCanvas ("SelectLevel-Popup").activeSelf);
		levels.ConfirmCrossButtonPressed ();
		Assert.False (OnCanvas ("StartLevel-Popup").activeSelf);
		Assert.True (OnCanvas ("SelectLevel-Popup").activeSelf);

		levels.KitchenUpgradesClicked ();
		Assert.False (OnCanvas ("SelectLevel-Popup").activeSelf);
		Assert.True (OnCanvas ("UpgradeKitchenPopup").activeSelf);
		// Opening upgrades from the level list stores 1 in upgradeFrom.
		Assert.Equal (1, PlayerPrefs.GetInt (SharedPreferences.upgradeFrom));
		upgrades.CrossButton ();
		Assert.False (OnCanvas ("UpgradeKitchenPopup").activeSelf);
		Assert.True (OnCanvas ("SelectLevel-Popup").activeSelf);

		levels.BackClicked ();
		UnityHost.Frame ();
		Assert.Equal ("RestaurantsLayer", Application.loadedLevelName);
		Assert.NotNull (GameObject.Find ("MapController"));
	}
}
