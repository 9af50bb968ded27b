using UnityEngine;

/// <summary>
/// One ingredient source's stock: pieces out, the cap from the kitchen upgrades, and whether
/// another may be made.
/// </summary>
public class MainIngredientInfo {

	public int CurrentCount;
	public int MaxCount;
	public bool CanCreate;
}

/// <summary>
/// On the "GameController" object (tag GameController) of a restaurant scene. Holds the level's
/// time and mission (set by LevelsController) and the stock of ingredient sources 1 to 4, and shows
/// the basic or dressing tutorial the first time its level is played. Runs the level's round: one
/// customer at a time at customerPlace, paid orders, and the clock that ends the level.
/// </summary>
public class MainGameController : MonoBehaviour {

	public static int gameTimer;
	public static int mission;
	public static MainIngredientInfo[] mainIngredientsInfo;

	// False while a tutorial shown from here runs.
	public bool canCreateCustomers;
	public Transform customerPlace;

	private bool isFirstFrame;
	private int earnings;
	private float secondsCounted;

	// Use this for initialization
	void Start () {
		mainIngredientsInfo = new MainIngredientInfo[4];
		for (int i = 0; i < mainIngredientsInfo.Length; i++) {
			mainIngredientsInfo[i] = new MainIngredientInfo ();
		}
		CheckKitchenUpgrades ();

		canCreateCustomers = true;
		isFirstFrame = true;
	}

	// Update is called once per frame
	void Update () {
		// Tutorials are shown on the first frame, since the tutorial controllers' Start resets them.
		if (isFirstFrame) {
			isFirstFrame = false;
			CheckTutorials ();
		}
		if (canCreateCustomers && gameTimer > 0) {
			if (GameObject.FindGameObjectWithTag ("customer") == null) {
				CreateCustomer ();
			}
			secondsCounted += Time.deltaTime;
			if (secondsCounted >= 1) {
				secondsCounted -= 1;
				gameTimer--;
				if (gameTimer == 0) {
					EndLevel ();
				}
			}
		}
	}

	// The customer orders one plated dish: 1 (main) or 2 (entree).
	void CreateCustomer () {
		GameObject customer = (GameObject)Instantiate (Resources.Load ("Prefabs/Customer"), customerPlace.position, Quaternion.identity);
		customer.tag = "customer";
		customer.AddComponent<ProductManager> ().ingredientsIDs = new int[] { Random.Range (1, 3) };
		customer.AddComponent<CustomerController> ();
	}

	// Reached by the customer whose order was correct.
	public void OrderPaid (int price) {
		earnings += price;
		PlayerPrefs.SetInt (SharedPreferences.coinsCount, PlayerPrefs.GetInt (SharedPreferences.coinsCount, 0) + price);
		PlayerPrefs.SetInt (SharedPreferences.xpCount, PlayerPrefs.GetInt (SharedPreferences.xpCount, 0) + 1);
		string restaurantXp = SharedPreferences.individualRestaurantsXp[MapController.selectedRestaurant];
		PlayerPrefs.SetInt (restaurantXp, PlayerPrefs.GetInt (restaurantXp, 0) + 1);
		GameObject.Find ("PauseManager").SendMessage ("UpdateUIScore");
	}

	// A win stores one star per mission earned (at most 3, never fewer than before) and unlocks the
	// next level.
	void EndLevel () {
		Transform canvas = GameObject.Find ("Canvas").transform;
		if (earnings >= mission) {
			int restaurant = MapController.selectedRestaurant;
			int level = LevelsController.selectedLevel;
			int stars = Mathf.Min (earnings / mission, 3);
			if (stars > PlayerPrefs.GetInt (SharedPreferences.restaurantAndLevels[restaurant, level], 0)) {
				PlayerPrefs.SetInt (SharedPreferences.restaurantAndLevels[restaurant, level], stars);
			}
			if (level + 1 < GameData.totalLevels && PlayerPrefs.GetInt (SharedPreferences.restaurantAndLevels[restaurant, level + 1], 0) == (int)SharedPreferences.SharedPrefs.levelLocked) {
				PlayerPrefs.SetInt (SharedPreferences.restaurantAndLevels[restaurant, level + 1], (int)SharedPreferences.SharedPrefs.boolFalse);
			}
			canvas.Find ("GameWinPopUp").gameObject.SetActive (true);
		} else {
			canvas.Find ("EndGamePopup").gameObject.SetActive (true);
		}
		if (PlayerPrefs.GetString ("UGTutorialEnabled") == "true") {
			canvas.Find ("TutorialKitchenUpgrade").GetComponent<TutorialKitchenUpgrade> ().startUGTutorial ();
		}
	}

	// Re-reads the caps after a kitchen upgrade.
	public void CheckKitchenUpgrades () {
		for (int i = 0; i < mainIngredientsInfo.Length; i++) {
			mainIngredientsInfo[i].MaxCount = PlayerPrefs.GetInt (SharedPreferences.mainIngredientsMaxCounts[MapController.selectedRestaurant, i], 1);
			mainIngredientsInfo[i].CanCreate = mainIngredientsInfo[i].CurrentCount < mainIngredientsInfo[i].MaxCount;
		}
	}

	void CheckTutorials () {
		int restaurant = MapController.selectedRestaurant;
		//1 = tut completed
		if (LevelsController.selectedLevel == 0 && PlayerPrefs.GetInt (SharedPreferences.tutorialCompleted[restaurant, 0], 0) != 1) {
			ShowTutorial (1, false);
		} else if (LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel && PlayerPrefs.GetInt (SharedPreferences.tutorialCompleted[restaurant, 1], 0) != 1) {
			ShowTutorial (6, true);
		}
	}

	// Shows the tutorial on each tutorial controller of the tutorial manager.
	void ShowTutorial (int stepID, bool isDressing) {
		canCreateCustomers = false;
		GameObject tutorialManager = GameObject.FindGameObjectWithTag ("tutorialManager");

		TutorialControllerBake tutorialBake = tutorialManager.GetComponent<TutorialControllerBake> ();
		if (tutorialBake != null) {
			tutorialBake.stepID = stepID;
			tutorialBake.ShowTutorialWithID (isDressing ? TutorialControllerBake.TutorialType.Tut_Dressing : TutorialControllerBake.TutorialType.Tut_Basic);
		}

		TutorialControllerCook tutorialCook = tutorialManager.GetComponent<TutorialControllerCook> ();
		if (tutorialCook != null) {
			tutorialCook.stepID = stepID;
			tutorialCook.ShowTutorialWithID (isDressing ? TutorialControllerCook.TutorialType.Tut_Dressing : TutorialControllerCook.TutorialType.Tut_Basic);
		}
	}

	// Reached by SendMessage when a tutorial finishes. Only the bake tutorial's finish is reached,
	// so the cook tutorial shown with it ends here too.
	public void AllowCustomerCreation () {
		canCreateCustomers = true;
		GameObject.FindGameObjectWithTag ("tutorialManager").GetComponent<TutorialControllerCook> ().isTutorialActive = false;
	}

	// The kitchen upgrade tutorial opens the upgrade popup; its buttons wait while "kitchenUGTut"
	// is "true".
	public void UpgradeClickedFromKitchenUGTutorial () {
		PlayerPrefs.SetString ("kitchenUGTut", "true");
		GameObject.Find ("Canvas").transform.Find ("UpgradeKitchenPopup").gameObject.SetActive (true);
	}

	// The end and win popups' Upgrade buttons; "UpgradeClicked" tells the upgrade popup's cross
	// which popup to reopen.
	public void UpgradeClickedFromEndGame () {
		OpenUpgradeKitchenPopup ("EndGamePopup", 0);
	}

	public void UpgradeClickedFromGameWin () {
		OpenUpgradeKitchenPopup ("GameWinPopUp", 1);
	}

	void OpenUpgradeKitchenPopup (string fromPopup, int upgradeClicked) {
		PlayerPrefs.SetInt ("UpgradeClicked", upgradeClicked);
		Transform canvas = GameObject.Find ("Canvas").transform;
		canvas.Find (fromPopup).gameObject.SetActive (false);
		canvas.Find ("UpgradeKitchenPopup").gameObject.SetActive (true);
	}
}
