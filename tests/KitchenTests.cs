/*
 * Plays restaurant 1's level 0 kitchen through the host's finger taps, drags and clock, then
 * checks saved prefs, scene objects and the game's static state. Each test starts with
 * OpenKitchen; the helpers turn 1-based source numbers and 0-based oven numbers into scene
 * objects, and CookedPlate chains a tap, a drag and a wait into one cooked plate. The timings
 * bracket the rules: a dish cooks after 13 seconds and burns 5 seconds after that. Later tests
 * rely on the earlier ones' facts, such as each source owning three plate slots.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Kitchen play with finger taps and drags: sources, plates, ovens, customers, the bin, lock
/// covers, and the level's round (customers, pay, the clock and its popups).</summary>
public class KitchenTests : GameTest
{
	const int Restaurant = 1;

	/// <summary>
	/// Level 0 opens with its tutorial marked done, so a customer is already waiting when this
	/// returns.
	/// </summary>
	static void OpenKitchen ()
	{
		OpenLevelZero (Restaurant);
	}

	/// <summary>
	/// Plate names read source then slot, so "1_2" is source 1's second plate; going through
	/// KitchenWare's transform also finds plates that are hidden.
	/// </summary>
	static GameObject Plate (string name)
	{
		return GameObject.Find ("KitchenWare").transform.Find (name).gameObject;
	}

	static MainIngredientInfo Stock (int source)
	{
		// Sources are 1-based in taps and plate names, but the info array is 0-based: source 1
		// reads index 0.
		return MainGameController.mainIngredientsInfo [source - 1];
	}

	static bool OvenFree (int oven)
	{
		// Oven objects are named from 1, so oven 0 is "Oven1".
		return Find<CookingWareHandler_1> ("Oven" + (oven + 1)).isCookingWareEmpty;
	}

	/// <summary>
	/// Uses the source's first plate, so it expects that plate to be free. The 13.1 second wait
	/// lands just past the 13 second cook time that the first test brackets between 12.9 and 13.1.
	/// </summary>
	static GameObject CookedPlate (int source, int oven)
	{
		TapSource (source);
		GameObject plate = Plate (source + "_1");
		Drag (plate, Scenes.OvenPosition (oven));
		UnityHost.Run (13.1f);
		return plate;
	}

	static GameObject Customer ()
	{
		// Returns only one object, so these tests expect at most one customer waiting at a time.
		return GameObject.FindGameObjectWithTag ("customer");
	}

	// The plated dish the waiting customer ordered: 1 (source 1) or 2 (source 2).
	static int Order ()
	{
		return Customer ().GetComponent<ProductManager> ().ingredientsIDs [0];
	}

	[Fact]
	public void ACustomerComesAndTheDishItOrderedIsCookedServedAndPaidThenTheNextComes ()
	{
		OpenKitchen ();
		GameObject customer = Customer ();
		// A new customer stands at the serving spot and orders a single dish.
		Assert.Equal (Scenes.CustomerPosition, customer.transform.position);
		Assert.Single (customer.GetComponent<ProductManager> ().ingredientsIDs);
		int order = Order ();
		Assert.InRange (order, 1, 2);

		TapSource (order);
		GameObject plate = Plate (order + "_1");
		Assert.True (plate.activeSelf);
		// The raw ingredient is kept so a later check can see that cooking destroyed it; a
		// destroyed Unity object converts to false.
		GameObject raw = plate.transform.GetChild (0).gameObject;
		Assert.Equal (1, Stock (order).CurrentCount);

		Drag (plate, Scenes.OvenPosition (0));
		// A drop near an oven snaps the plate onto it, within half a unit of its centre.
		Assert.True (Vector3.Distance (plate.transform.position, Scenes.OvenPosition (0)) < 0.5f);
		Assert.False (OvenFree (0));
		UnityHost.Run (12.9f);
		Assert.False (plate.GetComponent<PlateHandler_1> ().isMealCooked);
		UnityHost.Run (0.2f);
		Assert.True (plate.GetComponent<PlateHandler_1> ().isMealCooked);
		Assert.False (raw);

		// Serving pays at once, before any frame: 5 coins with the label updated, and 1 XP both
		// overall and for this restaurant.
		Drag (plate, Scenes.CustomerPosition);
		Assert.Equal (5, PlayerPrefs.GetInt (SharedPreferences.coinsCount));
		Assert.Equal ("5", Find<Text> ("Canvas/Coins-Text").text);
		Assert.Equal (1, PlayerPrefs.GetInt (SharedPreferences.xpCount));
		Assert.Equal (1, PlayerPrefs.GetInt (SharedPreferences.individualRestaurantsXp [Restaurant]));
		// The plate is reset one frame after serving. Its home slot is 3 * (order - 1), so source
		// 1's plate returns to slot 0 and source 2's to slot 3.
		UnityHost.Frame ();
		Assert.False (plate.activeSelf);
		Assert.Equal (0, plate.transform.childCount);
		Assert.Equal (Scenes.PlatePosition (3 * (order - 1)), plate.transform.position);
		Assert.Equal (0, Stock (order).CurrentCount);
		Assert.True (Stock (order).CanCreate);
		Assert.True (OvenFree (0));
		// The served customer is destroyed in that same frame.
		Assert.False (customer);

		// The next customer arrives a frame later, and no further coins are paid.
		UnityHost.Frame ();
		Assert.NotNull (Customer ());
		Assert.Equal (5, PlayerPrefs.GetInt (SharedPreferences.coinsCount));
	}

	[Fact]
	public void SourcesFillFreePlatesAndEmptyPotsUpToTheirCap ()
	{
		// Caps are read from prefs when the kitchen opens, so they are set first: source 1 gets 2
		// and source 3 (index 2) gets 3.
		PlayerPrefs.SetInt (SharedPreferences.mainIngredientsMaxCounts [Restaurant, 0], 2);
		PlayerPrefs.SetInt (SharedPreferences.mainIngredientsMaxCounts [Restaurant, 2], 3);
		OpenKitchen ();
		TapSource (1);
		TapSource (1);
		// The third tap finds source 1 at its cap of 2, so plate 1_3 stays hidden and no more can
		// be made.
		TapSource (1);
		Assert.Equal (1, Plate ("1_1").transform.childCount);
		Assert.Equal (1, Plate ("1_2").transform.childCount);
		Assert.False (Plate ("1_3").activeSelf);
		Assert.Equal (2, Stock (1).CurrentCount);
		Assert.False (Stock (1).CanCreate);

		// Source 2 keeps the default cap of 1, so one tap fills its plate and the source stops.
		TapSource (2);
		Assert.Equal ("2_1-2_A(Clone)", Plate ("2_1").transform.GetChild (0).name);
		Assert.False (Stock (2).CanCreate);

		// Four taps against a cap of 3: each of the three pots gets its ingredient as child 1, and
		// the fourth tap adds nothing.
		for (int tap = 0; tap < 4; tap++) TapSource (3);
		for (int i = 1; i <= 3; i++) {
			GameObject pot = Plate ("3_" + i);
			Assert.Equal ("3_" + i + "-3_M(Clone)", pot.transform.GetChild (1).name);
			Assert.False (pot.GetComponent<CookingWareHandler_1> ().isCookingWareEmpty);
		}
		Assert.Equal (3, Stock (3).CurrentCount);
	}

	[Fact]
	public void ARawPlateCooksOnlyInAFreeOvenWithinOneUnit ()
	{
		PlayerPrefs.SetInt (SharedPreferences.mainIngredientsMaxCounts [Restaurant, 0], 2);
		OpenKitchen ();
		TapSource (1);
		TapSource (1);
		GameObject first = Plate ("1_1"), second = Plate ("1_2");
		// A drop away from any oven sends the raw plate back to its home slot.
		Drag (first, new Vector3 (10, -10, 0));
		Assert.Equal (Scenes.PlatePosition (0), first.transform.position);
		// Dropped 1.2 units off the oven's centre the plate misses, and at 0.8 it lands, so the
		// snap reach lies between the two.
		Drag (first, Scenes.OvenPosition (0) + new Vector3 (1.2f, 0, 0));
		Assert.Equal (Scenes.PlatePosition (0), first.transform.position);
		Assert.True (OvenFree (0));

		Drag (first, Scenes.OvenPosition (0) + new Vector3 (0.8f, 0, 0));
		Assert.False (OvenFree (0));
		// A taken oven refuses a second plate: it goes home, and its cook handler never starts.
		Drag (second, Scenes.OvenPosition (0));
		Assert.Equal (Scenes.PlatePosition (1), second.transform.position);
		Assert.False (second.GetComponent<IngredientsCookHandler_1> ().enabled);

		// A mouse on a device with no touch screen drags the same way.
		Vector3 oven = Scenes.OvenPosition (1);
		// The mouse's held flag stands in for the finger, with one frame for each of press, move
		// and release.
		UnityHost.Mouse (second.transform.position.x, second.transform.position.y, true);
		UnityHost.Frame ();
		UnityHost.Mouse (oven.x, oven.y, true);
		UnityHost.Frame ();
		UnityHost.Mouse (oven.x, oven.y, false);
		UnityHost.Frame ();
		Assert.False (OvenFree (1));
	}

	[Fact]
	public void TheSpecialUpgradeCooksItsDishThirtyPercentSooner ()
	{
		// Buys special upgrade 0 for restaurant 1. The main dish (source 1) now cooks between 9.9
		// and 10.1 seconds, while the side dish from source 2 is still raw at 10.1 and cooked by
		// 13.1, the unchanged time.
		PlayerPrefs.SetInt (SharedPreferences.specialUpgrades [Restaurant, 0], 1);
		OpenKitchen ();
		TapSource (1);
		TapSource (2);
		PlateHandler_1 main = Plate ("1_1").GetComponent<PlateHandler_1> ();
		PlateHandler_1 side = Plate ("2_1").GetComponent<PlateHandler_1> ();
		Drag (main.gameObject, Scenes.OvenPosition (0));
		Drag (side.gameObject, Scenes.OvenPosition (1));
		UnityHost.Run (9.9f);
		Assert.False (main.isMealCooked);
		UnityHost.Run (0.2f);
		Assert.True (main.isMealCooked);
		Assert.False (side.isMealCooked);
		UnityHost.Run (3f);
		Assert.True (side.isMealCooked);
	}

	[Fact]
	public void ADishLeftInTheOvenBurnsAndOnlyTheBinTakesIt ()
	{
		OpenKitchen ();
		GameObject plate = CookedPlate (1, 0);
		IngredientsCookHandler_1 cooking = plate.GetComponent<IngredientsCookHandler_1> ();
		// The dish burns between 4.8 and 5.0 seconds after it is cooked and is then drawn near
		// black.
		UnityHost.Run (4.8f);
		Assert.False (cooking.isDishBurned);
		UnityHost.Run (0.2f);
		Assert.True (cooking.isDishBurned);
		Assert.Equal (new Color (0.1f, 0.1f, 0.1f, 1), plate.transform.GetChild (0).GetComponent<Renderer> ().material.color);

		Vector3 inOven = plate.transform.position;
		// A burned dish dropped on the customer is refused, and the plate stays in the oven.
		Drag (plate, Scenes.CustomerPosition);
		UnityHost.Frame ();
		Assert.Equal (inOven, plate.transform.position);

		// The bin takes the burned plate, hides it, and frees both the oven and source 1's stock.
		Drag (plate, Scenes.BinPosition);
		Assert.False (plate.activeSelf);
		Assert.True (OvenFree (0));
		Assert.Equal (0, Stock (1).CurrentCount);

		// Refilled and binned again, the plate leaves alone the oven that another plate now uses.
		TapSource (1);
		TapSource (2);
		Drag (Plate ("2_1"), Scenes.OvenPosition (0));
		Drag (plate, Scenes.BinPosition);
		Assert.False (OvenFree (0));
	}

	[Fact]
	public void AWrongOrderSendsTheCookedPlateHomeWithItsDishAndTheCustomerWaits ()
	{
		OpenKitchen ();
		GameObject customer = Customer ();
		// Picks the dish not ordered: an order of 1 gives 2, and 2 gives 1.
		int wrong = 3 - Order ();
		GameObject plate = CookedPlate (wrong, 0);
		GameObject dish = plate.transform.GetChild (0).gameObject;
		Drag (plate, Scenes.CustomerPosition);
		UnityHost.Frame ();
		// The wrong dish is refused. The plate goes home still holding its cooked dish, keeps its
		// stock, and frees the oven; the same customer waits and no coins are paid.
		Assert.Equal (Scenes.PlatePosition (3 * (wrong - 1)), plate.transform.position);
		Assert.True (plate.activeSelf);
		Assert.Same (dish, plate.transform.GetChild (0).gameObject);
		Assert.True (dish);
		Assert.Equal (1, Stock (wrong).CurrentCount);
		Assert.True (OvenFree (0));
		Assert.Same (customer, Customer ());
		Assert.Equal (0, PlayerPrefs.GetInt (SharedPreferences.coinsCount));
	}

	[Fact]
	public void ACookedPlateReturnsToTheOvenUnlessTakenHome ()
	{
		OpenKitchen ();
		GameObject plate = CookedPlate (1, 0);
		Vector3 inOven = plate.transform.position;
		// Dropped anywhere but home, a cooked plate goes back into its oven, which stays taken.
		Drag (plate, new Vector3 (10, -10, 0));
		Assert.Equal (inOven, plate.transform.position);
		Assert.False (OvenFree (0));

		// Taken to its home slot, the plate frees the oven. Ten more seconds is past the 5 second
		// burn time, so the dish has stopped cooking there.
		Drag (plate, Scenes.PlatePosition (0));
		Assert.Equal (Scenes.PlatePosition (0), plate.transform.position);
		Assert.True (OvenFree (0));
		UnityHost.Run (10f);
		Assert.False (plate.GetComponent<IngredientsCookHandler_1> ().isDishBurned);
	}

	[Fact]
	public void TheBinEmptiesAPlateAndFreesItsStock ()
	{
		OpenKitchen ();
		TapSource (2);
		GameObject plate = Plate ("2_1");
		Drag (plate, Scenes.BinPosition);
		Assert.False (plate.activeSelf);
		Assert.Equal (0, plate.transform.childCount);
		Assert.Equal (0, Stock (2).CurrentCount);
		// Binning a plate starts the bin's delete sound.
		Assert.True (Find<TrashBinController_1> ("TrashBin").deleteSfx.isPlaying);

		// The next tap on source 2 refills the same plate in its home slot 3.
		TapSource (2);
		Assert.True (plate.activeSelf);
		Assert.Equal (Scenes.PlatePosition (3), plate.transform.position);
		Assert.Equal (1, Stock (2).CurrentCount);

		// A cooked dish binned straight from its oven frees the oven.
		CookedPlate (1, 0);
		Drag (Plate ("1_1"), Scenes.BinPosition);
		Assert.True (OvenFree (0));
	}

	[Fact]
	public void LockCoversFollowThePlateAndBowlCounts ()
	{
		OpenKitchen ();
		// With every cap at the default 1, only the first mat and bowl are unlocked. Empty-slot
		// markers EmptyP1 to P3 belong to source 1 and P4 to P6 to source 2, shown only for
		// unlocked, unfilled slots. A hidden object is not found here.
		Assert.Null (GameObject.Find ("LockedMat1"));
		Assert.NotNull (GameObject.Find ("LockedMat2"));
		Assert.Null (GameObject.Find ("LockedBowl1"));
		Assert.NotNull (GameObject.Find ("KitchenWare/EmptyP1"));
		Assert.Null (GameObject.Find ("KitchenWare/EmptyP2"));
		Assert.NotNull (GameObject.Find ("KitchenWare/EmptyP4"));

		PlayerPrefs.SetInt (SharedPreferences.mainIngredientsMaxCounts [Restaurant, 0], 2);
		PlayerPrefs.SetInt (SharedPreferences.mainIngredientsMaxCounts [Restaurant, 1], 3);
		// One frame is enough for the kitchen to pick up caps changed in prefs: source 1's cap of
		// 2 unlocks mat 2, and source 2's cap of 3 unlocks bowl 3.
		UnityHost.Frame ();
		Assert.Null (GameObject.Find ("LockedMat2"));
		Assert.NotNull (GameObject.Find ("LockedMat3"));
		Assert.Null (GameObject.Find ("LockedBowl3"));
		Assert.NotNull (GameObject.Find ("KitchenWare/EmptyP2"));
		Assert.Null (GameObject.Find ("KitchenWare/EmptyP3"));
		Assert.NotNull (GameObject.Find ("KitchenWare/EmptyP6"));

		TapSource (1);
		// Filling plate 1_1 hides its empty-slot marker.
		Assert.Null (GameObject.Find ("KitchenWare/EmptyP1"));
	}

	static int Stars (int level)
	{
		// A level's saved stars read -1 while it is locked and 0 once it is unlocked but not yet
		// won.
		return PlayerPrefs.GetInt (SharedPreferences.restaurantAndLevels [Restaurant, level]);
	}

	// One order's price (5) earns five missions of 1 (three stars at most) or one of 5 (one star,
	// below the two stored).
	[Theory]
	[InlineData (1, 0, 3)]
	[InlineData (5, 2, 2)]
	public void TheClockRunsOutToTheWinPopupWhenTheMissionIsEarned (int mission, int storedStars, int stars)
	{
		OpenKitchen ();
		// The mission is set after the kitchen opens, since opening the level sets it from the
		// level's data.
		MainGameController.mission = mission;
		PlayerPrefs.SetInt (SharedPreferences.restaurantAndLevels [Restaurant, 0], storedStars);
		// Keeps the upgrade tutorial off, so its image must stay hidden at the end.
		PlayerPrefs.SetString ("UGTutorialEnabled", "false");
		Drag (CookedPlate (Order (), 0), Scenes.CustomerPosition);
		// CookedPlate has already used about 13 seconds, so this leaves 1 to 2 seconds on the
		// clock, and no popup shows yet.
		UnityHost.Run (GameData.timePerLevel - 14f);
		Assert.InRange (MainGameController.gameTimer, 1, 2);
		Assert.False (OnCanvas ("GameWinPopUp").activeSelf);
		Assert.Equal (-1, Stars (1));

		// Running out the clock shows the win popup, saves the stars (keeping the higher of the
		// new and stored counts) and unlocks level 1.
		UnityHost.Run (2f);
		Assert.Equal (0, MainGameController.gameTimer);
		Assert.True (OnCanvas ("GameWinPopUp").activeSelf);
		Assert.False (OnCanvas ("EndGamePopup").activeSelf);
		Assert.Equal (stars, Stars (0));
		Assert.Equal (0, Stars (1));
		Assert.False (OnCanvas ("Kitchen_UG_Img").activeSelf);

		// Upgrade hides the win popup; closing the upgrade popup with the cross shows the win
		// popup again.
		Find<MainGameController> ("GameController").UpgradeClickedFromGameWin ();
		Assert.False (OnCanvas ("GameWinPopUp").activeSelf);
		Assert.True (OnCanvas ("UpgradeKitchenPopup").activeSelf);
		Find<KitchenUpgradeController> ("KitchenUpgradeController").CrossButton ();
		Assert.False (OnCanvas ("UpgradeKitchenPopup").activeSelf);
		Assert.True (OnCanvas ("GameWinPopUp").activeSelf);
	}

	[Fact]
	public void TheClockRunsOutToTheEndPopupShortOfTheMission ()
	{
		OpenKitchen ();
		GameObject customer = Customer ();
		// With nothing served, time runs out to the end popup. Level 0 gets 0 stars, level 1 stays
		// locked and the same customer is still waiting.
		UnityHost.Run (GameData.timePerLevel + 1f);
		Assert.True (OnCanvas ("EndGamePopup").activeSelf);
		Assert.False (OnCanvas ("GameWinPopUp").activeSelf);
		Assert.Equal (0, Stars (0));
		Assert.Equal (-1, Stars (1));
		Assert.False (OnCanvas ("Kitchen_UG_Img").activeSelf);
		Assert.Same (customer, Customer ());
		Assert.Equal (0, MainGameController.gameTimer);

		Find<MainGameController> ("GameController").UpgradeClickedFromEndGame ();
		Assert.False (OnCanvas ("EndGamePopup").activeSelf);
		Assert.True (OnCanvas ("UpgradeKitchenPopup").activeSelf);
		Find<KitchenUpgradeController> ("KitchenUpgradeController").CrossButton ();
		// Closing the upgrade popup returns to the end popup it was opened from.
		Assert.True (OnCanvas ("EndGamePopup").activeSelf);
	}

	[Fact]
	public void TheLevelsEndStartsTheUpgradeTutorialWhenItIsEnabled ()
	{
		OpenKitchen ();
		// Set after the kitchen opens, so it is read only when the level ends. The tutorial image
		// shows at once, the popup opens 1.6 seconds later, and kitchenUGTut is saved as "true".
		PlayerPrefs.SetString ("UGTutorialEnabled", "true");
		UnityHost.Run (GameData.timePerLevel + 1f);
		Assert.True (OnCanvas ("Kitchen_UG_Img").activeSelf);
		UnityHost.Run (1.6f);
		Assert.True (OnCanvas ("UpgradeKitchenPopup").activeSelf);
		Assert.Equal ("true", PlayerPrefs.GetString ("kitchenUGTut"));
	}
}
