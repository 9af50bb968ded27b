/*
 * Exercises the restaurant map through MapController: the daily login reward, which buildings look
 * unlocked, and the popup a tapped building opens. It also covers buying a restaurant, the store
 * packs, and the labels and tutorial flags read from PlayerPrefs. OpenMap starts the scene and
 * runs one frame, so the reward check and the building setup have already happened when a test
 * looks. Taps go through UnityHost at a building's screen position, so they meet the map's touch
 * delay. After a popup closes, a tap is ignored until about a second has passed, which is why
 * several tests run the clock before tapping again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameTest
{
	static MapController OpenMap ()
	{
		Scenes.Start ("RestaurantsLayer");
		UnityHost.Frame ();
		return Find<MapController> ("MapController");
	}

	/// <summary>Today's reward already received: no popup, so the buildings take touches at once.</summary>
	internal static MapController OpenMapRewardTaken ()
	{
		// Saving today's date with the reward marked as received makes the map skip the reward
		// popup, as the same-day row of TheSavedDateDecidesTheStreak shows.
		PlayerPrefs.SetString (SharedPreferences.dailyLoginSavedDate, DateTime.Now.ToString ());
		PlayerPrefs.SetString (SharedPreferences.recievedDailyReward, "true");
		return OpenMap ();
	}

	static void TapBuilding (int i)
	{
		UnityHost.Tap (Scenes.BuildingX (i), Scenes.BuildingY);
	}

	static void SetBalance (int xp, int coins, int diamonds)
	{
		PlayerPrefs.SetInt (SharedPreferences.xpCount, xp);
		PlayerPrefs.SetInt (SharedPreferences.coinsCount, coins);
		PlayerPrefs.SetInt (SharedPreferences.diamondsCount, diamonds);
	}

	[Fact]
	public void FirstRunPaysTheDailyRewardThenABuildingOpensItsPopup ()
	{
		PlayerPrefs.SetString (SharedPreferences.isRestaurant0Unlocked, "yes");
		MapController map = OpenMap ();
		GameObject reward = OnCanvas ("DailyLoginRewardPopup");
		Assert.True (reward.activeSelf);
		Assert.Equal ("Daily Reward Coins: 500", reward.transform.Find ("Background/Reward-Label").GetComponent<Text> ().text);
		Assert.Equal (DateTime.Today, Convert.ToDateTime (PlayerPrefs.GetString (SharedPreferences.dailyLoginSavedDate)).Date);
		// Restaurant 0 is flagged "yes", and its building gets the material named "unlocked".
		Assert.Equal ("unlocked", map.allRestaurants [0].GetComponent<Renderer> ().material.name);

		map.DailyLoginRewardOkayClicked ();
		Assert.False (reward.activeSelf);
		Assert.Equal (500, PlayerPrefs.GetInt (SharedPreferences.coinsCount));
		// Half a second after the reward popup closes, a tap is still ignored; after another half
		// second the same tap opens the popup.
		UnityHost.Run (0.5f);
		TapBuilding (0);
		Assert.False (OnCanvas ("LockedRestaurantPopup").activeSelf);
		UnityHost.Run (0.5f);
		TapBuilding (0);
		Assert.True (OnCanvas ("LockedRestaurantPopup").activeSelf);

		// Restaurant 0 is already unlocked, so this button just loads LevelsLayer, and the 500
		// coins stay untouched.
		map.LockedRestaurantPopupUnlockClicked ();
		UnityHost.Frame ();
		Assert.Equal ("LevelsLayer", Application.loadedLevelName);
		Assert.Equal (500, PlayerPrefs.GetInt (SharedPreferences.coinsCount));

		// Back on the map the same day: no second reward.
		OpenMap ();
		Assert.False (OnCanvas ("DailyLoginRewardPopup").activeSelf);
		Assert.Equal (500, PlayerPrefs.GetInt (SharedPreferences.coinsCount));
	}

	[Theory]
	[InlineData (1, 1, 2, "Daily Reward Coins: 600")]	// next day: the streak grows
	[InlineData (3, 4, 1, "Daily Reward Coins: 500")]	// a gap: the streak starts again
	[InlineData (0, 3, 3, null)]	// same day, already received: no popup
	public void TheSavedDateDecidesTheStreak (int savedDaysAgo, int savedDay, int day, string label)
	{
		// Traced rows: saved one day ago with day 1 moves to day 2 and pays 500 + (2 - 1) * 100 =
		// 600. Saved three days ago with day 4 falls back to day 1 and pays 500. Saved today with
		// the reward received keeps day 3 and shows no popup. In every row the saved date is
		// rewritten to today.
		PlayerPrefs.SetString (SharedPreferences.dailyLoginSavedDate, DateTime.Now.AddDays (-savedDaysAgo).ToString ());
		PlayerPrefs.SetInt (SharedPreferences.dailyLoginDayNumber, savedDay);
		// recievedDailyReward is "true" in every row, but only the same-day row is held back;
		// older dates still show the popup.
		PlayerPrefs.SetString (SharedPreferences.recievedDailyReward, "true");
		MapController map = OpenMap ();
		GameObject reward = OnCanvas ("DailyLoginRewardPopup");
		Assert.Equal (day, PlayerPrefs.GetInt (SharedPreferences.dailyLoginDayNumber));
		Assert.Equal (DateTime.Today, Convert.ToDateTime (PlayerPrefs.GetString (SharedPreferences.dailyLoginSavedDate)).Date);
		Assert.Equal (label != null, reward.activeSelf);
		if (label == null) return;
		Assert.Equal (label, reward.transform.Find ("Background/Reward-Label").GetComponent<Text> ().text);
		map.DailyLoginRewardOkayClicked ();
		Assert.Equal (500 + (day - 1) * 100, PlayerPrefs.GetInt (SharedPreferences.coinsCount));
	}

	[Fact]
	public void OnlyRestaurantsFlaggedYesUpToTheLatestGetTheUnlockedMaterial ()
	{
		// With the latest set to 2, restaurant 3 is flagged "yes" but lies past it, and restaurant
		// 1 is under it but not flagged. So only 0 and 2 pass both conditions.
		PlayerPrefs.SetInt (SharedPreferences.latestUnlockedRestaurant, 2);
		PlayerPrefs.SetString (SharedPreferences.isRestaurant0Unlocked, "yes");
		PlayerPrefs.SetString (SharedPreferences.isRestaurant2Unlocked, "yes");
		PlayerPrefs.SetString (SharedPreferences.isRestaurant3Unlocked, "yes");
		MapController map = OpenMapRewardTaken ();
		bool[] unlocked = new bool[5];
		for (int i = 0; i < 5; i++) unlocked [i] = map.allRestaurants [i].GetComponent<Renderer> ().material == map.unlockedRestaurant;
		Assert.Equal (new[] { true, false, true, false, false }, unlocked);
	}

	[Fact]
	public void ABuildingShowsPlayWhenUnlockedOrItsBarAndUnlockWhenLocked ()
	{
		PlayerPrefs.SetString (SharedPreferences.isRestaurant0Unlocked, "yes");
		MapController map = OpenMapRewardTaken ();
		GameObject popup = OnCanvas ("LockedRestaurantPopup");
		Image picture = popup.transform.GetChild (0).GetComponent<Image> ();
		// The label is set to "old" so the assertion below proves that an unlocked building clears
		// it rather than leaving it alone.
		map.xpLabel.GetComponent<Text> ().text = "old";

		TapBuilding (0);
		Assert.True (popup.activeSelf);
		Assert.Equal ("GUI/Select-Restaurant/0", picture.sprite.name);
		Assert.Equal ("GUI/Select-Restaurant/start", map.playButton.GetComponent<Image> ().sprite.name);
		Assert.Equal ("", map.xpLabel.GetComponent<Text> ().text);
		Assert.False (map.FastFoodBar.activeSelf);

		GameObject[] bars = { map.FastFoodBar, map.BakeryBar, map.SeafoodBar, map.PizzaBar, map.SushiBar };
		// Each locked building from 1 to 4 shows its own picture, the unlock sprite, and only its
		// own bar out of the five; the cross hides every bar again.
		for (int i = 1; i < 5; i++) {
			map.LockedRestaurantPopupCrossClicked ();
			Assert.False (popup.activeSelf);
			Assert.DoesNotContain (bars, bar => bar.activeSelf);
			TapBuilding (i);
			Assert.False (popup.activeSelf);	// touch returns only after a second
			UnityHost.Run (1f);
			TapBuilding (i);
			Assert.True (popup.activeSelf);
			Assert.Equal ("GUI/Select-Restaurant/" + i, picture.sprite.name);
			Assert.Equal ("GUI/Select-Restaurant/unlock", map.playButton.GetComponent<Image> ().sprite.name);
			for (int b = 0; b < 5; b++) Assert.Equal (b == i, bars [b].activeSelf);
		}
		map.LockedRestaurantPopupCrossClicked ();
		Assert.DoesNotContain (bars, bar => bar.activeSelf);
	}

	[Fact]
	public void UnlockPaysTheRequirementsAndOpensTheLevels ()
	{
		// Unlocking restaurant 3 takes 500 XP, 5000 coins and 20 diamonds: 600, 5100 and 21 drop
		// to 100, 100 and 1. Then the flag is saved and LevelsLayer loads with 3 selected.
		SetBalance (600, 5100, 21);
		MapController map = OpenMapRewardTaken ();
		TapBuilding (3);
		map.LockedRestaurantPopupUnlockClicked ();
		Assert.Equal (new[] { 100, 100, 1 }, new[] { PlayerPrefs.GetInt (SharedPreferences.xpCount), PlayerPrefs.GetInt (SharedPreferences.coinsCount), PlayerPrefs.GetInt (SharedPreferences.diamondsCount) });
		Assert.Equal ("yes", PlayerPrefs.GetString (SharedPreferences.isRestaurant3Unlocked));
		UnityHost.Frame ();
		Assert.Equal ("LevelsLayer", Application.loadedLevelName);
		Assert.Equal (3, MapController.selectedRestaurant);
	}

	[Theory]
	[InlineData (99, 1000, 5)]
	[InlineData (100, 999, 5)]
	[InlineData (100, 1000, 4)]
	public void UnlockShortOfAnyCurrencyChangesNothing (int xp, int coins, int diamonds)
	{
		// Each row holds 100 XP, 1000 coins and 5 diamonds with one of them lowered by one. Any
		// such shortfall leaves the popup open, the flag unset, the scene unchanged and all three
		// balances as they were.
		SetBalance (xp, coins, diamonds);
		MapController map = OpenMapRewardTaken ();
		TapBuilding (1);
		map.LockedRestaurantPopupUnlockClicked ();
		UnityHost.Frame ();
		Assert.True (OnCanvas ("LockedRestaurantPopup").activeSelf);
		Assert.Equal ("RestaurantsLayer", Application.loadedLevelName);
		Assert.Equal ("no", PlayerPrefs.GetString (SharedPreferences.isRestaurant1Unlocked, "no"));
		Assert.Equal (new[] { xp, coins, diamonds }, new[] { PlayerPrefs.GetInt (SharedPreferences.xpCount), PlayerPrefs.GetInt (SharedPreferences.coinsCount), PlayerPrefs.GetInt (SharedPreferences.diamondsCount) });
	}

	[Fact]
	public void SettingsAndAddPopupsOpenBlockTheBuildingsAndClose ()
	{
		MapController map = OpenMapRewardTaken ();
		// While each popup is open, a tap on building 0 opens nothing. After the popup closes, the
		// clock runs for a second so the touch delay has passed before the next one. The final tap
		// proves the buildings answer again.
		var popups = new (string name, Action open, Action close)[] {
			("SettingsPopup", map.SettingsClicked, map.SettingsPopupCrossClicked),
			("AddCoinsPopup", map.AddCoinsClicked, map.CloseAddCoinsPopup),
			("AddDiamondsPopup", map.AddGemsClicked, map.CloseAddDiamondsPopup)
		};
		foreach (var p in popups) {
			p.open ();
			Assert.True (OnCanvas (p.name).activeSelf);
			TapBuilding (0);
			Assert.False (OnCanvas ("LockedRestaurantPopup").activeSelf);
			p.close ();
			Assert.False (OnCanvas (p.name).activeSelf);
			UnityHost.Run (1f);
		}
		TapBuilding (0);
		Assert.True (OnCanvas ("LockedRestaurantPopup").activeSelf);
	}

	[Fact]
	public void PacksReachStoreItemsOneToSix ()
	{
		// The store starts unpaid, so the three coin and three diamond purchases credit nothing.
		// After the switch to paid, coin packs 1 to 3 give 1500, 5000 and 10000, and diamond packs
		// give 10, 25 and 50, the same amounts as store rows 1 to 6 in StoreTests.
		MapController map = OpenMapRewardTaken ();
		for (int id = 1; id <= 3; id++) {
			map.BuyCoinsPack (id);
			map.BuyDiamondsPack (id);
			UnityHost.Frame ();
		}
		Assert.Equal (0, PlayerPrefs.GetInt (SharedPreferences.coinsCount));
		Assert.Equal (0, PlayerPrefs.GetInt (SharedPreferences.diamondsCount));

		Soomla.Store.StoreInventory.SwitchToPaidForTests (true);
		int[] coins = { 1500, 5000, 10000 }, diamonds = { 10, 25, 50 };
		for (int id = 1; id <= 3; id++) {
			map.BuyCoinsPack (id);
			UnityHost.Frame ();
			Assert.Equal (coins [id - 1], PlayerPrefs.GetInt (SharedPreferences.coinsCount));
			// Zeroing each balance after its check makes every assertion see one pack alone.
			PlayerPrefs.SetInt (SharedPreferences.coinsCount, 0);
			map.BuyDiamondsPack (id);
			UnityHost.Frame ();
			Assert.Equal (diamonds [id - 1], PlayerPrefs.GetInt (SharedPreferences.diamondsCount));
			PlayerPrefs.SetInt (SharedPreferences.diamondsCount, 0);
		}
	}

	[Fact]
	public void MenuLoadsTheStartScreenAfterAShortWait ()
	{
		MapController map = OpenMapRewardTaken ();
		map.MenuClicked ();
		// The start screen is not loaded after 0.1 seconds but is loaded by 0.2.
		UnityHost.Run (0.1f);
		Assert.Equal ("RestaurantsLayer", Application.loadedLevelName);
		UnityHost.Run (0.1f);
		Assert.Equal ("GameStartLayer", Application.loadedLevelName);
	}

	[Fact]
	public void LabelsFollowTheSavedBalancesEveryFrame ()
	{
		SetBalance (7, 8, 9);
		OpenMapRewardTaken ();
		// The balances change after the map has loaded, so matching labels after one frame show
		// they are read from PlayerPrefs each frame, not only at start.
		SetBalance (70, 80, 90);
		UnityHost.Frame ();
		Assert.Equal ("80", Find<Text> ("Canvas/Coins-Background/Coins-Text").text);
		Assert.Equal ("90", Find<Text> ("Canvas/Diamonds-Background/Diamonds-Text").text);
		Assert.Equal ("70", Find<Text> ("Canvas/Xp-Background/Xp-Text").text);
	}

	[Fact]
	public void TheFirstLoadAloneZeroesTheTutorialFlags ()
	{
		// Flags set to 1 before the first load come back as 0; set to 1 again, they survive a
		// second load.
		foreach (string key in SharedPreferences.tutorialCompleted) PlayerPrefs.SetInt (key, 1);
		OpenMapRewardTaken ();
		foreach (string key in SharedPreferences.tutorialCompleted) Assert.Equal (0, PlayerPrefs.GetInt (key, -1));
		foreach (string key in SharedPreferences.tutorialCompleted) PlayerPrefs.SetInt (key, 1);
		OpenMapRewardTaken ();
		foreach (string key in SharedPreferences.tutorialCompleted) Assert.Equal (1, PlayerPrefs.GetInt (key));
	}
}
