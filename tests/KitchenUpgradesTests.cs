/*
 * Tests the kitchen upgrade popup from level select, and in one case from inside a kitchen. Coins
 * and diamonds are seeded in prefs, the controller's button methods are called, and the results
 * are read from saved caps, balances and the popup's images and labels. A row's image names its
 * restaurant, its 0-based row index and its current count. The offer panel prints each price, or
 * "----" when none is due. The first upgrade costs 1000 coins, the second 1000 coins and 5
 * diamonds, and 3 is the top count. Special upgrades need 150 XP and cost 3000 coins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class KitchenUpgradesTests : GameTest
{
	const string Description = "UpgradeKitchenPopup/Background/UpgradeDescription-Background";

	/// <summary>
	/// Opens level select for a restaurant with the given balances but does not start a level; the
	/// upgrade controller lives in this scene.
	/// </summary>
	static KitchenUpgradeController OpenUpgrades (int restaurant, int coins, int diamonds)
	{
		MapController.selectedRestaurant = restaurant;
		PlayerPrefs.SetInt (SharedPreferences.coinsCount, coins);
		PlayerPrefs.SetInt (SharedPreferences.diamondsCount, diamonds);
		Scenes.Start ("LevelsLayer");
		UnityHost.Frame ();
		return Find<KitchenUpgradeController> ("KitchenUpgradeController");
	}

	static KitchenUpgradeController OpenKitchen (int restaurant)
	{
		OpenLevelZero (restaurant);
		return Find<KitchenUpgradeController> ("KitchenUpgradeController");
	}

	static string RowImage (int row)
	{
		// Row numbers are 1-based, while the scroll content's children are 0-based.
		return OnCanvas ("UpgradeKitchenPopup/Background/Upgrade-ScrollRect/Content").transform.GetChild (row - 1).GetComponent<Image> ().sprite.name;
	}

	// The selected row's offer: coins and diamonds labels, preview, and the button when shown.
	static string Offer ()
	{
		Transform d = OnCanvas (Description).transform;
		// Joins the coin label, diamond label, preview name and button, giving for example "C:
		// 1000 D: ---- GUI/Restaurant-1/I_2_1 [Upgrade]".
		return d.GetChild (0).GetComponent<Text> ().text + " " + d.GetChild (1).GetComponent<Text> ().text + " "
			+ d.GetChild (2).GetComponent<Image> ().sprite.name + (d.GetChild (3).gameObject.activeSelf ? " [Upgrade]" : "");
	}

	static int Coins () { return PlayerPrefs.GetInt (SharedPreferences.coinsCount); }
	static int Diamonds () { return PlayerPrefs.GetInt (SharedPreferences.diamondsCount); }

	[Fact]
	public void RowsShowTheirCountsAndAnUpgradePaysAndRaisesTheCount ()
	{
		PlayerPrefs.SetInt (SharedPreferences.mainIngredientsMaxCounts [1, 1], 2);
		PlayerPrefs.SetInt (SharedPreferences.drinksMaxCounts [1, 1], 1);
		KitchenUpgradeController upgrades = OpenUpgrades (1, coins: 1500, diamonds: 0);
		// Row 2 shows main ingredient index 1 at 2. Row 6, the drinks, shows 2 because drink slot
		// 1 is set: a drink count is 1 plus the slots set to 1.
		string[] counts = { "1", "2", "1", "1", "1", "2" };
		for (int row = 1; row <= 6; row++)
			Assert.Equal ("GUI/Restaurant-1/" + (row - 1) + "_" + counts [row - 1], RowImage (row));

		// Row 3 offers count 2 (preview I_2_1) for 1000 coins; buying it saves the cap and leaves
		// 1500 - 1000 = 500.
		upgrades.SelectedRow (3);
		Assert.Equal ("C: 1000 D: ---- GUI/Restaurant-1/I_2_1 [Upgrade]", Offer ());
		upgrades.UpgradeButton ();
		Assert.Equal (2, PlayerPrefs.GetInt (SharedPreferences.mainIngredientsMaxCounts [1, 2]));
		Assert.Equal (500, Coins ());
		Assert.Equal ("GUI/Restaurant-1/2_2", RowImage (3));
	}

	[Theory]
	[InlineData (1)]
	[InlineData (2)]
	[InlineData (3)]
	[InlineData (4)]
	[InlineData (5)]
	public void ARowCostsCoinsThenCoinsAndDiamondsAndStopsAtThree (int row)
	{
		KitchenUpgradeController upgrades = OpenUpgrades (4, coins: 2500, diamonds: 6);
		// Rows 1 to 4 are the four main ingredient caps and row 5 is the side order cap.
		string key = row <= 4 ? SharedPreferences.mainIngredientsMaxCounts [4, row - 1] : SharedPreferences.sideOrderMaxCounts [4, 0];
		string image = "GUI/Restaurant-4/I_" + (row - 1) + "_";
		upgrades.SelectedRow (row);
		Assert.Equal ("C: 1000 D: ---- " + image + "1 [Upgrade]", Offer ());
		// The first upgrade costs 1000 coins and the second 1000 coins plus 5 diamonds: 2500 and 6
		// drop to 500 and 1, and the row then offers nothing more.
		upgrades.UpgradeButton ();
		Assert.Equal ("C: 1000 D: 5 " + image + "2 [Upgrade]", Offer ());
		upgrades.UpgradeButton ();
		Assert.Equal (3, PlayerPrefs.GetInt (key));
		Assert.Equal (500, Coins ());
		Assert.Equal (1, Diamonds ());
		Assert.Equal ("C: ---- D: ---- " + image + "3", Offer ());
	}

	[Fact]
	public void DrinkUpgradesSetTheSecondSlotThenTheThird ()
	{
		// Row 6 sets drink slots rather than raising one count. Its two upgrades use up exactly
		// 2000 coins and 5 diamonds.
		KitchenUpgradeController upgrades = OpenUpgrades (2, coins: 2000, diamonds: 5);
		upgrades.SelectedRow (6);
		Assert.Equal ("C: 1000 D: ---- GUI/Restaurant-2/I_5_1 [Upgrade]", Offer ());
		upgrades.UpgradeButton ();
		Assert.Equal (1, PlayerPrefs.GetInt (SharedPreferences.drinksMaxCounts [2, 1]));
		Assert.Equal (0, PlayerPrefs.GetInt (SharedPreferences.drinksMaxCounts [2, 2]));
		Assert.Equal ("GUI/Restaurant-2/5_2", RowImage (6));
		Assert.Equal ("C: 1000 D: 5 GUI/Restaurant-2/I_5_2 [Upgrade]", Offer ());
		upgrades.UpgradeButton ();
		Assert.Equal (1, PlayerPrefs.GetInt (SharedPreferences.drinksMaxCounts [2, 2]));
		Assert.Equal ("GUI/Restaurant-2/5_3", RowImage (6));
		Assert.Equal ("C: ---- D: ---- GUI/Restaurant-2/I_5_3", Offer ());
		Assert.Equal (0, Coins ());
		Assert.Equal (0, Diamonds ());
	}

	[Fact]
	public void ShortOfCoinsOrDiamondsOpensBuyCoinsAndSavesNothingThenTheStoreButtonOpensTheStore ()
	{
		// Restaurant 0 with row 2 already at count 2, so its next upgrade needs diamonds.
		PlayerPrefs.SetInt (SharedPreferences.mainIngredientsMaxCounts [0, 1], 2);
		KitchenUpgradeController upgrades = OpenUpgrades (0, coins: 999, diamonds: 4);
		Find<LevelsController> ("LevelsController").KitchenUpgradesClicked ();
		upgrades.SelectedRow (1);
		// 999 coins is short of 1000: the cap stays unset (read as the default 1), no coins are
		// taken, and the buy coins popup replaces the upgrade popup.
		upgrades.UpgradeButton ();
		Assert.Equal (1, PlayerPrefs.GetInt (SharedPreferences.mainIngredientsMaxCounts [0, 0], 1));
		Assert.Equal (999, Coins ());
		Assert.False (OnCanvas ("UpgradeKitchenPopup").activeSelf);
		Assert.True (OnCanvas ("BuyCoinsPopup").activeSelf);

		upgrades.CloseCoinsPopup ();
		PlayerPrefs.SetInt (SharedPreferences.coinsCount, 5000);
		upgrades.SelectedRow (2);
		// With coins now enough, row 2 still needs 5 diamonds and has only 4, so the same popup
		// shows and nothing is charged.
		upgrades.UpgradeButton ();
		Assert.Equal (2, PlayerPrefs.GetInt (SharedPreferences.mainIngredientsMaxCounts [0, 1]));
		Assert.Equal (5000, Coins ());
		Assert.Equal (4, Diamonds ());
		Assert.False (OnCanvas ("UpgradeKitchenPopup").activeSelf);
		Assert.True (OnCanvas ("BuyCoinsPopup").activeSelf);

		// The store button saves "YES" under ShowStore and loads the scene with
		// GameStartController by the next frame.
		upgrades.StoreCoinsPopup ();
		UnityHost.Frame ();
		Assert.Equal ("YES", PlayerPrefs.GetString ("ShowStore"));
		Assert.NotNull (GameObject.Find ("GameStartController"));
	}

	[Fact]
	public void WhileTheUpgradeTutorialRunsUpgradeCrossAndSpecialDoNothing ()
	{
		KitchenUpgradeController upgrades = OpenUpgrades (0, coins: 5000, diamonds: 10);
		Find<LevelsController> ("LevelsController").KitchenUpgradesClicked ();
		// While kitchenUGTut is "true", upgrade, cross and special upgrades all do nothing.
		PlayerPrefs.SetString ("kitchenUGTut", "true");
		upgrades.UpgradeButton ();
		upgrades.CrossButton ();
		upgrades.SpecialUpgradesButton ();
		Assert.Equal (1, PlayerPrefs.GetInt (SharedPreferences.mainIngredientsMaxCounts [0, 0], 1));
		Assert.Equal (5000, Coins ());
		Assert.True (OnCanvas ("UpgradeKitchenPopup").activeSelf);
		Assert.False (OnCanvas ("SpecialUpgradesPopup").activeSelf);
		Assert.False (OnCanvas ("SelectLevel-Popup").activeSelf);

		PlayerPrefs.SetString ("kitchenUGTut", "false");
		// With the flag cleared, the cross closes the popup and returns to level select.
		upgrades.CrossButton ();
		Assert.False (OnCanvas ("UpgradeKitchenPopup").activeSelf);
		Assert.True (OnCanvas ("SelectLevel-Popup").activeSelf);
	}

	[Fact]
	public void TheSpecialUpgradesPopupLoadsItsFourImagesOnce ()
	{
		KitchenUpgradeController upgrades = OpenUpgrades (3, coins: 0, diamonds: 0);
		// Opens the special popup in place of the upgrade popup; its four images are background
		// children 2 to 5.
		upgrades.SpecialUpgradesButton ();
		Assert.False (OnCanvas ("UpgradeKitchenPopup").activeSelf);
		Transform images = OnCanvas ("SpecialUpgradesPopup/Background").transform;
		for (int i = 1; i <= 4; i++)
			Assert.Equal ("GUI/Restaurant-3/Special-Upgrades/" + i, images.GetChild (i + 1).GetComponent<Image> ().sprite.name);

		// Clearing one image and opening again shows that the images are loaded only the first
		// time.
		images.GetChild (2).GetComponent<Image> ().sprite = null;
		upgrades.SpecialUpgradesButton ();
		Assert.Null (images.GetChild (2).GetComponent<Image> ().sprite);
	}

	[Fact]
	public void ASpecialUpgradeNeedsXpOf150AndCosts3000Coins ()
	{
		KitchenUpgradeController upgrades = OpenUpgrades (1, coins: 3000, diamonds: 0);
		string bought = SharedPreferences.specialUpgrades [1, 1];
		PlayerPrefs.SetInt (SharedPreferences.individualRestaurantsXp [1], 149);
		// Item numbers are 1-based, so item 2 is specialUpgrades[1, 1]. At 149 XP the purchase is
		// refused.
		upgrades.SpecialUpgradesItemPurchased (2);
		Assert.Equal (0, PlayerPrefs.GetInt (bought));

		PlayerPrefs.SetInt (SharedPreferences.individualRestaurantsXp [1], 150);
		PlayerPrefs.SetInt (SharedPreferences.coinsCount, 2999);
		// At 150 XP but 2999 coins it is still refused and nothing is charged.
		upgrades.SpecialUpgradesItemPurchased (2);
		Assert.Equal (0, PlayerPrefs.GetInt (bought));

		Assert.Equal (2999, Coins ());

		PlayerPrefs.SetInt (SharedPreferences.coinsCount, 3500);
		// With 3500 coins the upgrade is saved and 3000 coins are taken.
		upgrades.SpecialUpgradesItemPurchased (2);
		Assert.Equal (1, PlayerPrefs.GetInt (bought));
		Assert.Equal (500, Coins ());
	}

	[Fact]
	public void InAKitchenAnUpgradeRefreshesCapsAndScores ()
	{
		KitchenUpgradeController upgrades = OpenKitchen (3);
		Assert.Equal (1, MainGameController.mainIngredientsInfo [1].MaxCount);
		PlayerPrefs.SetInt (SharedPreferences.coinsCount, 1200);
		upgrades.SelectedRow (2);
		// Inside a kitchen an upgrade raises the live cap at once and updates the coin label: 1200
		// - 1000 = 200.
		upgrades.UpgradeButton ();
		Assert.Equal (2, MainGameController.mainIngredientsInfo [1].MaxCount);
		Assert.Equal ("200", Find<Text> ("Canvas/Coins-Text").text);
	}

	[Fact]
	public void TheUpgradeTutorialOpensThePopupShowsEachRowAndEnds ()
	{
		KitchenUpgradeController upgrades = OpenKitchen (1);
		PlayerPrefs.SetString ("UGTutorialEnabled", "true");
		// Row 6 is selected first, so the preview starts at I_5_1.
		upgrades.SelectedRow (6);
		Image preview = OnCanvas (Description).transform.GetChild (2).GetComponent<Image> ();
		OnCanvas ("TutorialKitchenUpgrade").GetComponent<TutorialKitchenUpgrade> ().startUGTutorial ();
		// The popup opens 1.6 seconds after the tutorial starts, with kitchenUGTut set to "true".
		UnityHost.Run (1.6f);
		Assert.True (OnCanvas ("UpgradeKitchenPopup").activeSelf);
		Assert.Equal ("true", PlayerPrefs.GetString ("kitchenUGTut"));

		List<string> shown = new List<string> { preview.sprite.name };
		// Records each new preview the tutorial shows over 2400 frames. It steps from row 6
		// through rows 1 to 6 and back to row 1, then both tutorial flags are saved as "false".
		for (int frame = 0; frame < 40 * 60; frame++) {
			UnityHost.Frame ();
			if (preview.sprite.name != shown [shown.Count - 1]) shown.Add (preview.sprite.name);
		}
		Assert.Equal (new[] { "I_5_1", "I_0_1", "I_1_1", "I_2_1", "I_3_1", "I_4_1", "I_5_1", "I_0_1" },
			shown.ConvertAll (name => name.Substring ("GUI/Restaurant-1/".Length)));
		Assert.Equal ("false", PlayerPrefs.GetString ("UGTutorialEnabled"));
		Assert.Equal ("false", PlayerPrefs.GetString ("kitchenUGTut"));
	}
}
