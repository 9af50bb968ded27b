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
/// the basic or dressing tutorial the first time its level is played.
/// </summary>
public class MainGameController : MonoBehaviour {

	public static int gameTimer;
	public static int mission;
	public static MainIngredientInfo[] mainIngredientsInfo;

	// False while a tutorial shown from here runs.
	public bool canCreateCustomers;

	private bool isFirstFrame;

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
}
