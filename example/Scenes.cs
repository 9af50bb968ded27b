// The host's scene loader: it builds, for each scene the game loads by name, only the objects and
// fields that the game's scripts look up, as the engine's scene files would. The art is blank
// placeholders. The example and the tests both load scenes through it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Build matches this name in its first case, so Start (Splash) builds the object that carries
	/// SplashScript.
	/// </summary>
	public const string Splash = "Splash";

	/// <summary>Sets this loader as the host's and loads the first scene.</summary>
	public static void Start (string scene)
	{
		// The loader is set before LoadScene runs, so the host already holds Build when the first
		// scene is loaded.
		UnityHost.SceneLoader = Build;
		UnityHost.LoadScene (scene);
	}

	/// <summary>
	/// Picks a builder by scene name. Only the four names below are matched; any other name, a
	/// misspelled one included, falls to the default and gets a restaurant kitchen.
	/// </summary>
	public static void Build (string scene)
	{
		switch (scene) {
		case Splash:
			Make ("SplashScript").AddComponent<SplashScript> ();
			break;
		case "GameStartLayer":
			BuildGameStart ();
			break;
		case "RestaurantsLayer":
			BuildMap ();
			break;
		case "LevelsLayer":
			BuildLevels ();
			break;
		default:
			BuildRestaurant ();
			break;
		}
	}

	/// <summary>A scene object, under parent when given, inactive when asked.</summary>
	public static GameObject Make (string name, GameObject parent = null, bool active = true)
	{
		// SetParent with worldPositionStays false keeps the new object's local position at zero,
		// so a child sits at its parent's origin until it is placed.
		GameObject go = new GameObject (name);
		if (parent != null) go.transform.SetParent (parent.transform, false);
		// An inactive object also hides every object made under it, so a popup built inactive
		// keeps its contents hidden until a script shows it.
		go.SetActive (active);
		return go;
	}

	/// <summary>A touchable object: a one-unit box at (x, y).</summary>
	public static GameObject Touchable (string name, GameObject parent, float x, float y, string tag)
	{
		GameObject go = Make (name, parent);
		go.tag = tag;
		// The position is set in world space after parenting, so the object lands at (x, y, 0)
		// whatever its parent's position.
		go.transform.position = new Vector3 (x, y, 0);
		go.AddComponent<Collider> ();
		go.AddComponent<Renderer> ();
		return go;
	}

	/// <summary>
	/// Returns the added component rather than the object; callers that need the object, such as
	/// the map's Play-Button, take its gameObject.
	/// </summary>
	static T Child<T> (string name, GameObject parent, bool active = true) where T : Component, new()
	{
		return Make (name, parent, active).AddComponent<T> ();
	}

	/// <summary>
	/// Each scene gets one object named Canvas; MainGameController finds it by that name to open
	/// its popups.
	/// </summary>
	static Canvas MakeCanvas ()
	{
		return Make ("Canvas").AddComponent<Canvas> ();
	}

	static void BuildGameStart ()
	{
		Canvas canvas = MakeCanvas ();
		GameObject ui = Make ("GameStartUI", canvas.gameObject);
		GameObject store = Make ("StorePopUp", canvas.gameObject, false);
		// The inner Make builds StorePopUp/Background and the outer one its
		// UpgradeDescription-Background child, so the image ends up three levels under the hidden
		// store popup.
		GameObject description = Make ("UpgradeDescription-Background", Make ("Background", store));
		Child<Image> ("Description-Image", description);
		GameObject controller = Make ("GameStartController");
		controller.AddComponent<AudioSource> ();
		GameStartController menu = controller.AddComponent<GameStartController> ();
		menu.canvas = canvas;
		menu.moreGamesBtn = Make ("MoreGamesButton", ui);
		menu.quitPopUp = Make ("QuitPopUp", canvas.gameObject, false);
		menu.ButtonPressed = new AudioClip ();
		controller.AddComponent<AdManager> ();
		StoreController storeController = controller.AddComponent<StoreController> ();
		storeController.canvas = canvas;
		storeController.ButtonPressed = new AudioClip ();
		controller.AddComponent<StoreHandler> ();
	}

	static void BuildMap ()
	{
		Canvas canvas = MakeCanvas ();
		GameObject c = canvas.gameObject;
		Child<Text> ("Coins-Text", Make ("Coins-Background", c));
		Child<Text> ("Diamonds-Text", Make ("Diamonds-Background", c));
		Child<Text> ("Xp-Text", Make ("Xp-Background", c));
		// The locked-restaurant popup starts hidden; the restaurant image, play button, price
		// labels and category bars below are all built inside it.
		GameObject popup = Make ("LockedRestaurantPopup", c, false);
		Child<Image> ("Restaurant-Image", popup);
		GameObject settings = Make ("SettingsPopup", c, false);
		SettingsController sliders = settings.AddComponent<SettingsController> ();
		sliders.musicSlider = Child<Slider> ("Music-Slider", settings);
		sliders.effectsSlider = Child<Slider> ("Effects-Slider", settings);
		Make ("AddCoinsPopup", c, false);
		Make ("AddDiamondsPopup", c, false);
		Child<Text> ("Reward-Label", Make ("Background", Make ("DailyLoginRewardPopup", c, false)));

		GameObject controller = Make ("MapController");
		controller.AddComponent<AudioSource> ();
		MapController map = controller.AddComponent<MapController> ();
		controller.AddComponent<StoreHandler> ();
		map.canvas = canvas;
		map.unlockedRestaurant = new Material { name = "unlocked" };
		map.buttonClicked = new AudioClip ();
		map.UnlockSound = new AudioClip ();
		map.playButton = Child<Image> ("Play-Button", popup).gameObject;
		map.xpLabel = Child<Text> ("Xp-Label", popup).gameObject;
		map.coinsLabel = Child<Text> ("Coins-Label", popup).gameObject;
		map.diamondsLabel = Child<Text> ("Diamonds-Label", popup).gameObject;
		map.FastFoodBar = Make ("FastFoodBar", popup, false);
		map.BakeryBar = Make ("BakeryBar", popup, false);
		map.SeafoodBar = Make ("SeafoodBar", popup, false);
		map.PizzaBar = Make ("PizzaBar", popup, false);
		map.SushiBar = Make ("SushiBar", popup, false);
		// One building per restaurant: with totalRestaurants at 5, the loop makes Restaurant0 to
		// Restaurant4, unparented and tagged restaurant, and Restaurant2 stands at (300, 300).
		map.allRestaurants = new GameObject[GameData.totalRestaurants];
		for (int i = 0; i < map.allRestaurants.Length; i++)
			map.allRestaurants [i] = Touchable ("Restaurant" + i, null, BuildingX (i), BuildingY, "restaurant");
	}

	/// <summary>Where building "Restaurant" + i stands on the map, in screen units.</summary>
	public static float BuildingX (int i) { return 100 + 100 * i; }
	/// <summary>
	/// Every building shares this height, so BuildingX lays them out in one row 100 units apart,
	/// from x 100 to x 500.
	/// </summary>
	public const float BuildingY = 300;

	/// <summary>The upgrade popup (rows, prices, preview, button), the special upgrades and buy-coins popups, and the controller.</summary>
	static void BuildKitchenUpgrades (GameObject canvas)
	{
		// BuildUpgradeTutorial looks this popup up by the path UpgradeKitchenPopup/Background, so
		// the names and nesting here must stay as they are.
		GameObject background = Make ("Background", Make ("UpgradeKitchenPopup", canvas, false));
		GameObject rows = Make ("Content", Make ("Upgrade-ScrollRect", background));
		// Row1 to Row6 must be Content's first six children, in this order, because the upgrade
		// tutorial takes its buttons by child index 0 to 5.
		for (int i = 1; i <= 6; i++) Child<Image> ("Row" + i, rows);
		// The description's children are made in a fixed order: Coins-Cost, Diamonds-Cost,
		// Upgrade-Image, Upgrade-Button. The tutorial reads child 3 as the upgrade button, so a
		// child inserted before it would hand the tutorial the wrong object.
		GameObject description = Make ("UpgradeDescription-Background", background);
		Child<Text> ("Coins-Cost", description);
		Child<Text> ("Diamonds-Cost", description);
		Child<Image> ("Upgrade-Image", description);
		Make ("Upgrade-Button", description);
		// This is a second object named Background, under SpecialUpgradesPopup; lookups by full
		// path keep it apart from the upgrade popup's Background.
		GameObject special = Make ("Background", Make ("SpecialUpgradesPopup", canvas, false));
		for (int i = 0; i < 6; i++) Child<Image> ("Special" + i, special);

		GameObject controller = Make ("KitchenUpgradeController");
		controller.AddComponent<AudioSource> ();
		KitchenUpgradeController upgrades = controller.AddComponent<KitchenUpgradeController> ();
		// The buy-coins popup sits directly on the canvas, hidden, and is handed to the controller
		// here.
		upgrades.buyCoinsPopup = Make ("BuyCoinsPopup", canvas, false);
		upgrades.buttonClicked = new AudioClip ();
		upgrades.buyClicked = new AudioClip ();
	}

	static void BuildLevels ()
	{
		Canvas canvas = MakeCanvas ();
		GameObject c = canvas.gameObject;
		// The level list lives at SelectLevel-Popup/Levels-ScrollRect/Content, and the popup is
		// shown from the start.
		GameObject levels = Make ("Content", Make ("Levels-ScrollRect", Make ("SelectLevel-Popup", c)));
		for (int level = 0; level < GameData.totalLevels; level++) {
			// Each level's entry is named by its index, "0" to "9" for ten levels, and holds a
			// Stars object.
			GameObject stars = Make ("Stars", Make (level.ToString (), levels));
			// Three stars per level, all hidden at build time.
			for (int s = 0; s < 3; s++) Make ("Star" + s, stars, false);
		}
		Child<Text> ("LevelInfo-Label", Make ("Background", Make ("StartLevel-Popup", c, false)));

		GameObject controller = Make ("LevelsController");
		controller.AddComponent<AudioSource> ();
		LevelsController levelsController = controller.AddComponent<LevelsController> ();
		levelsController.canvas = canvas;
		levelsController.buttonClicked = new AudioClip ();
		levelsController.lockImagePrefab = Resources.Load<GameObject> ("Prefabs/Lock");
		// The levels scene gets the same upgrade popups and controller as a restaurant, on this
		// scene's canvas.
		BuildKitchenUpgrades (c);
	}

	// Kitchen layout, in world units: sources on y = 0, plates and bowls on y = -5, pots on
	// y = -10, ovens on y = -15; the bin and the customers' place to the right.
	public static Vector3 SourcePosition (int factoryID) { return new Vector3 (3 * (factoryID - 1), 0, 0); }
	/// <summary>
	/// Six plate slots, 3 units apart: slot 0 sits at (0, -5) and slot 5 at (15, -5). The pots use
	/// the same spacing on y = -10 but compute it inline.
	/// </summary>
	public static Vector3 PlatePosition (int slot) { return new Vector3 (3 * slot, -5, 0); }
	/// <summary>
	/// Oven 0 stands at (0, -15) and oven 1 at (3, -15).
	/// </summary>
	public static Vector3 OvenPosition (int oven) { return new Vector3 (3 * oven, -15, 0); }
	/// <summary>
	/// The bin shares the oven row, to the right of both ovens.
	/// </summary>
	public static readonly Vector3 BinPosition = new Vector3 (20, -15, 0);
	/// <summary>
	/// Customers are instantiated at customerPlace, which is put here. A dragged plate counts as
	/// close enough to deliver within 1 unit, so a plate at y = -5 qualifies from x 19 to x 21.
	/// </summary>
	public static readonly Vector3 CustomerPosition = new Vector3 (20, -5, 0);

	static void BuildRestaurant ()
	{
		Canvas canvas = MakeCanvas ();
		GameObject c = canvas.gameObject;
		// EndLevel finds these two popups as direct children of Canvas by exactly these names and
		// shows one of them when the clock runs out.
		Make ("EndGamePopup", c, false);
		Make ("GameWinPopUp", c, false);
		GameObject gameController = Make ("GameController");
		// CustomerController finds this object by tag to report paid orders to its
		// MainGameController.
		gameController.tag = "GameController";
		GameObject customerPlace = Make ("CustomerPlace");
		customerPlace.transform.position = CustomerPosition;
		gameController.AddComponent<MainGameController> ().customerPlace = customerPlace.transform;
		// OrderPaid reaches this object by the name PauseManager to refresh the coin and diamond
		// texts made below.
		PauseManager pause = Make ("PauseManager").AddComponent<PauseManager> ();
		pause.coins = Child<Text> ("Coins-Text", c);
		pause.diamonds = Child<Text> ("Diamonds-Text", c);

		GameObject tutorials = Make ("TutorialManager");
		// MainGameController looks this object up by tag to start and end the tutorials attached
		// below.
		tutorials.tag = "tutorialManager";
		// The arrow starts hidden; both tutorial controllers are given this same arrow.
		GameObject arrow = Make ("TutorialArrow", null, false);
		Make ("Pointer", arrow);
		Child<SpriteRenderer> ("Description", arrow);

		GameObject bin = Touchable ("TrashBin", null, BinPosition.x, BinPosition.y, "trashbin");
		// The bin's AudioSource is added to the bin itself and handed to its controller as the
		// delete sound.
		bin.AddComponent<TrashBinController_1> ().deleteSfx = bin.AddComponent<AudioSource> ();

		GameObject[] ovens = new GameObject[2];
		for (int i = 0; i < ovens.Length; i++) {
			// No collider: no script taps an oven, and a box there would catch the taps meant for
			// the plate cooking in it (the plate takes the oven's depth when it snaps in).
			ovens [i] = Make ("Oven" + (i + 1));
			ovens [i].tag = "oven";
			ovens [i].transform.position = OvenPosition (i);
			// Ovens get the same empty-or-busy flag as the plates and pots, starting as empty.
			ovens [i].AddComponent<CookingWareHandler_1> ();
			ovens [i].AddComponent<AudioSource> ();
		}

		// Plates 1_1 to 1_3 take source 1 (main dish), 2_1 to 2_3 source 2; pots 3_1 to 3_3 and
		// 4_1 to 4_3 take sources 3 and 4. Plates wait hidden until a piece is placed on them.
		GameObject kitchenWare = Make ("KitchenWare");
		List<GameObject> plates = new List<GameObject> ();
		for (int slot = 0; slot < 6; slot++) {
			// Names come from the slot: slot / 3 + 1 gives row 1 or 2, and slot % 3 + 1 gives
			// place 1 to 3. So slot 4 becomes 2_2, at (12, -5).
			GameObject plate = Touchable ((slot / 3 + 1) + "_" + (slot % 3 + 1), kitchenWare, PlatePosition (slot).x, PlatePosition (slot).y, "servingPlates");
			plate.SetActive (false);
			plate.AddComponent<Movmentchecking> ();
			plate.AddComponent<CookingWareHandler_1> ();
			// Every plate holds the same ovens array, not a copy, so all six plates see both
			// ovens.
			plate.AddComponent<PlateHandler_1> ().dishOvens = ovens;
			// The cook handler is added switched off.
			plate.AddComponent<IngredientsCookHandler_1> ().enabled = false;
			plates.Add (plate);
		}
		List<GameObject> pots = new List<GameObject> ();
		for (int slot = 0; slot < 6; slot++) {
			// Pots use the same naming, with rows 3 and 4. Unlike the plates, pots stay active and
			// each gets a Pan child.
			GameObject pot = Touchable ((slot / 3 + 3) + "_" + (slot % 3 + 1), kitchenWare, 3 * slot, -10, "pot");
			pot.AddComponent<CookingWareHandler_1> ();
			Make ("Pan", pot);
			pots.Add (pot);
		}

		GameObject holder = Make ("IngredientsHolder");
		GameObject[] prefabs = new GameObject[4];
		string[] prefabNames = { "1_M", "2_A", "3_M", "4_A" };
		// The paths depend on MapController.selectedRestaurant, which must be set before the scene
		// is built; for restaurant 2 the first path is Prefabs/Restaurant-2/Ingredients/1_M. All
		// four sources share this one array.
		for (int i = 0; i < prefabs.Length; i++)
			prefabs [i] = Resources.Load<GameObject> ("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Ingredients/" + prefabNames [i]);
		List<GameObject> touchables = new List<GameObject> ();
		for (int id = 1; id <= 4; id++) {
			Vector3 p = SourcePosition (id);
			// Sources Ingredient-01 to Ingredient-04 sit on y = 0, with source 1 at x 0 and source
			// 4 at x 9.
			GameObject source = Touchable ("Ingredient-0" + id, holder, p.x, p.y, "ingredient");
			source.AddComponent<Movmentchecking> ();
			MainIngredientsHandler handler = source.AddComponent<MainIngredientsHandler> ();
			handler.factoryID = id;
			handler.ingredientsArray = prefabs;
			// An id of 1 or 2 picks the plates, and 3 or 4 the pots. An odd id starts at index 0
			// and an even one at index 3. For example, id 4 takes pots, starting at 3, which gives
			// pots 4_1 to 4_3.
			handler.ingredientsPlacement = (id <= 2 ? plates : pots).GetRange (id % 2 == 1 ? 0 : 3, 3).ToArray ();
			handler.tutorialManager = tutorials;
			handler.placementSfx = source.AddComponent<AudioSource> ();
			touchables.Add (source);
		}
		GameObject dressings = Make ("DressingsHolder");
		// The dressings and the side order sit on y = 5, above the sources, and join the
		// touchables after the four sources, for seven objects in all.
		touchables.Add (Touchable ("Dressing1", dressings, 0, 5, "dressing"));
		touchables.Add (Touchable ("Dressing3", dressings, 3, 5, "dressing"));
		touchables.Add (Touchable ("SideOrderDish", Make ("SideOrder"), 6, 5, "sideOrder"));

		// Both tutorial controllers go on the one manager object, because ShowTutorial fetches
		// each with GetComponent. Each controller gets its own array from ToArray.
		TutorialControllerBake bake = tutorials.AddComponent<TutorialControllerBake> ();
		bake.tutorialArrow = arrow;
		bake.allTouchableObjects = touchables.ToArray ();
		TutorialControllerCook cook = tutorials.AddComponent<TutorialControllerCook> ();
		cook.tutorialArrow = arrow;
		cook.allTouchableObjects = touchables.ToArray ();

		// Lock covers over the plates (LockedMat) and bowls (LockedBowl) not yet unlocked.
		GameObject[] empty = new GameObject[6];
		// Six hidden objects, EmptyP1 to EmptyP6, are made under KitchenWare.
		for (int i = 0; i < 6; i++) empty [i] = Make ("EmptyP" + (i + 1), kitchenWare, false);
		foreach (string cover in new[] { "LockedMat1", "LockedMat2", "LockedMat3", "LockedBowl1", "LockedBowl2", "LockedBowl3" }) {
			// Each of the six covers gets the same empties and the six plates 1_1 to 2_3 in slot
			// order; the pots are not passed to them.
			LockedPlatesScript_4 locks = Make (cover).AddComponent<LockedPlatesScript_4> ();
			locks.emptyP1 = empty [0]; locks.emptyP2 = empty [1]; locks.emptyP3 = empty [2];
			locks.emptyP4 = empty [3]; locks.emptyP5 = empty [4]; locks.emptyP6 = empty [5];
			locks.readyP1 = plates [0]; locks.readyP2 = plates [1]; locks.readyP3 = plates [2];
			locks.readyP4 = plates [3]; locks.readyP5 = plates [4]; locks.readyP6 = plates [5];
		}
		// The upgrade popup must exist before BuildUpgradeTutorial runs, because that method finds
		// its parts by path and child index.
		BuildKitchenUpgrades (c);
		BuildUpgradeTutorial (c);
	}

	/// <summary>The kitchen upgrade tutorial's pointers and pictures over the upgrade popup.</summary>
	static void BuildUpgradeTutorial (GameObject canvas)
	{
		// Transform.Find follows the path through the hidden popup, so this lookup works while
		// UpgradeKitchenPopup is inactive.
		GameObject popup = canvas.transform.Find ("UpgradeKitchenPopup/Background").gameObject;
		// EndLevel finds this object as Canvas/TutorialKitchenUpgrade to start the upgrade
		// tutorial, so it must stay a direct child of the canvas.
		TutorialKitchenUpgrade tutorial = Make ("TutorialKitchenUpgrade", canvas).AddComponent<TutorialKitchenUpgrade> ();
		tutorial.upgradeBtn = Make ("UpgradeKitchen-Button", canvas);
		tutorial.arrow = Make ("Arrow", canvas, false);
		tutorial.Kitchen_UG_Img = Make ("Kitchen_UG_Img", canvas, false);
		// The finger, pointer, text box and button picture go inside the popup's Background and
		// start hidden.
		tutorial.finger = Make ("Finger", popup, false);
		tutorial.pointLast = Make ("PointLast", popup, false);
		tutorial.textBox = Make ("TextBox", popup, false);
		tutorial.allButtonsImg = Make ("AllButtonsImg", popup, false);
		tutorial.content = popup.transform.Find ("Upgrade-ScrollRect/Content").gameObject;
		tutorial.buttons = new GameObject[6];
		// The buttons are Row1 to Row6, taken from Content by index.
		for (int i = 0; i < 6; i++) tutorial.buttons [i] = tutorial.content.transform.GetChild (i).gameObject;
		tutorial.UGs = new GameObject[10];
		// UG0 to UG9 are added to the popup's Background, not to Content or the description, so
		// the child indexes read for the buttons and UGBtn stay valid.
		for (int i = 0; i < 10; i++) tutorial.UGs [i] = Make ("UG" + i, popup, false);
		// Child 3 of the description is Upgrade-Button.
		tutorial.UGBtn = popup.transform.Find ("UpgradeDescription-Background").GetChild (3).gameObject;
		tutorial.specialUpgradeBtn = Make ("SpecialUpgrades-Button", popup);
	}
}
