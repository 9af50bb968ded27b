using UnityEngine;
using Xunit;

/// <summary>Kitchen play with finger taps and drags: sources, plates, ovens, customers, the bin, lock covers.</summary>
public class KitchenTests : GameTest
{
	const int Restaurant = 1;

	// As the map and level select leave it, in a level that starts no tutorial.
	static void OpenKitchen ()
	{
		MapController.selectedRestaurant = Restaurant;
		LevelsController.selectedLevel = 3;
		LevelsController.isLevelSelectionScene = false;
		Scenes.Start ("1-Bakery-Restaurant");
		UnityHost.Frame ();
	}

	static GameObject Plate (string name)
	{
		return GameObject.Find ("KitchenWare").transform.Find (name).gameObject;
	}

	static MainIngredientInfo Stock (int source)
	{
		return MainGameController.mainIngredientsInfo [source - 1];
	}

	static bool OvenFree (int oven)
	{
		return Find<CookingWareHandler_1> ("Oven" + (oven + 1)).isCookingWareEmpty;
	}

	static GameObject CookedPlate (int source, int oven)
	{
		TapSource (source);
		GameObject plate = Plate (source + "_1");
		Drag (plate, Scenes.OvenPosition (oven));
		UnityHost.Run (13.1f);
		return plate;
	}

	static readonly Vector3 CustomerSpot = new Vector3 (15, -5, 0);

	[Fact]
	public void ACookedDishIsServedToTheCustomerWhoOrderedIt ()
	{
		OpenKitchen ();
		TapSource (1);
		GameObject plate = Plate ("1_1");
		Assert.True (plate.activeSelf);
		GameObject raw = plate.transform.GetChild (0).gameObject;
		Assert.Equal ("1_1-1_M(Clone)", raw.name);
		Assert.Equal (1, Stock (1).CurrentCount);

		Drag (plate, Scenes.OvenPosition (0));
		Assert.True (Vector3.Distance (plate.transform.position, Scenes.OvenPosition (0)) < 0.5f);
		Assert.False (OvenFree (0));
		UnityHost.Run (12.9f);
		Assert.False (plate.GetComponent<PlateHandler_1> ().isMealCooked);
		UnityHost.Run (0.2f);
		Assert.True (plate.GetComponent<PlateHandler_1> ().isMealCooked);
		Assert.False (raw);
		Assert.Equal ("1_1-1_M(Clone)", plate.transform.GetChild (0).name);

		Scenes.Customer (CustomerSpot.x, CustomerSpot.y, 1);
		Drag (plate, CustomerSpot);
		UnityHost.Frame ();
		Assert.False (plate.activeSelf);
		Assert.Equal (0, plate.transform.childCount);
		Assert.Equal (Scenes.PlatePosition (0), plate.transform.position);
		Assert.Equal (0, Stock (1).CurrentCount);
		Assert.True (Stock (1).CanCreate);
		Assert.True (OvenFree (0));
	}

	[Fact]
	public void SourcesFillFreePlatesAndEmptyPotsUpToTheirCap ()
	{
		PlayerPrefs.SetInt (SharedPreferences.mainIngredientsMaxCounts [Restaurant, 0], 2);
		PlayerPrefs.SetInt (SharedPreferences.mainIngredientsMaxCounts [Restaurant, 2], 3);
		OpenKitchen ();
		TapSource (1);
		TapSource (1);
		TapSource (1);
		Assert.Equal (1, Plate ("1_1").transform.childCount);
		Assert.Equal (1, Plate ("1_2").transform.childCount);
		Assert.False (Plate ("1_3").activeSelf);
		Assert.Equal (2, Stock (1).CurrentCount);
		Assert.False (Stock (1).CanCreate);

		TapSource (2);
		Assert.Equal ("2_1-2_A(Clone)", Plate ("2_1").transform.GetChild (0).name);
		Assert.False (Stock (2).CanCreate);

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
		Drag (first, new Vector3 (10, -10, 0));
		Assert.Equal (Scenes.PlatePosition (0), first.transform.position);
		Drag (first, Scenes.OvenPosition (0) + new Vector3 (1.2f, 0, 0));
		Assert.Equal (Scenes.PlatePosition (0), first.transform.position);
		Assert.True (OvenFree (0));

		Drag (first, Scenes.OvenPosition (0) + new Vector3 (0.8f, 0, 0));
		Assert.False (OvenFree (0));
		Drag (second, Scenes.OvenPosition (0));
		Assert.Equal (Scenes.PlatePosition (1), second.transform.position);
		Assert.False (second.GetComponent<IngredientsCookHandler_1> ().enabled);
	}

	[Fact]
	public void TheSpecialUpgradeCooksItsDishThirtyPercentSooner ()
	{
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
		UnityHost.Run (4.8f);
		Assert.False (cooking.isDishBurned);
		UnityHost.Run (0.2f);
		Assert.True (cooking.isDishBurned);
		Assert.Equal (new Color (0.1f, 0.1f, 0.1f, 1), plate.transform.GetChild (0).GetComponent<Renderer> ().material.color);

		Vector3 inOven = plate.transform.position;
		Scenes.Customer (CustomerSpot.x, CustomerSpot.y, 1);
		Drag (plate, CustomerSpot);
		UnityHost.Frame ();
		Assert.Equal (inOven, plate.transform.position);

		Drag (plate, Scenes.BinPosition);
		Assert.False (plate.activeSelf);
		Assert.True (OvenFree (0));
		Assert.Equal (0, Stock (1).CurrentCount);
	}

	[Fact]
	public void AWrongOrderSendsTheCookedPlateHomeWithItsDish ()
	{
		OpenKitchen ();
		GameObject plate = CookedPlate (1, 0);
		GameObject dish = plate.transform.GetChild (0).gameObject;
		Scenes.Customer (CustomerSpot.x, CustomerSpot.y, 2);
		Drag (plate, CustomerSpot);
		UnityHost.Frame ();
		Assert.Equal (Scenes.PlatePosition (0), plate.transform.position);
		Assert.True (plate.activeSelf);
		Assert.Same (dish, plate.transform.GetChild (0).gameObject);
		Assert.True (dish);
		Assert.Equal (1, Stock (1).CurrentCount);
		Assert.True (OvenFree (0));
	}

	[Fact]
	public void ACookedPlateReturnsToTheOvenUnlessTakenHome ()
	{
		OpenKitchen ();
		GameObject plate = CookedPlate (1, 0);
		Vector3 inOven = plate.transform.position;
		Drag (plate, new Vector3 (10, -10, 0));
		Assert.Equal (inOven, plate.transform.position);
		Assert.False (OvenFree (0));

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
		Assert.True (Find<TrashBinController_1> ("TrashBin").deleteSfx.isPlaying);

		TapSource (2);
		Assert.True (plate.activeSelf);
		Assert.Equal (Scenes.PlatePosition (3), plate.transform.position);
		Assert.Equal (1, Stock (2).CurrentCount);
	}

	[Fact]
	public void LockCoversFollowThePlateAndBowlCounts ()
	{
		OpenKitchen ();
		Assert.Null (GameObject.Find ("LockedMat1"));
		Assert.NotNull (GameObject.Find ("LockedMat2"));
		Assert.Null (GameObject.Find ("LockedBowl1"));
		Assert.NotNull (GameObject.Find ("KitchenWare/EmptyP1"));
		Assert.Null (GameObject.Find ("KitchenWare/EmptyP2"));
		Assert.NotNull (GameObject.Find ("KitchenWare/EmptyP4"));

		PlayerPrefs.SetInt (SharedPreferences.mainIngredientsMaxCounts [Restaurant, 0], 2);
		PlayerPrefs.SetInt (SharedPreferences.mainIngredientsMaxCounts [Restaurant, 1], 3);
		UnityHost.Frame ();
		Assert.Null (GameObject.Find ("LockedMat2"));
		Assert.NotNull (GameObject.Find ("LockedMat3"));
		Assert.Null (GameObject.Find ("LockedBowl3"));
		Assert.NotNull (GameObject.Find ("KitchenWare/EmptyP2"));
		Assert.Null (GameObject.Find ("KitchenWare/EmptyP3"));
		Assert.NotNull (GameObject.Find ("KitchenWare/EmptyP6"));

		TapSource (1);
		Assert.Null (GameObject.Find ("KitchenWare/EmptyP1"));
	}
}
