/*
 * Drives the level-selection screen for the restaurant chosen on the map. Start finds the popups
 * and, on the first run only, writes a locked state for every level of every restaurant into
 * PlayerPrefs. It then shows either a lock image or earned stars for each level. Picking a level,
 * directly or through Next, stores the level, chooses the scene name, sets the timer and money
 * target, swaps the select popup for the start popup and opens the kitchen upgrade popup.
 * Confirming loads the chosen scene, and the static fields carry the choice across that load.
 */
using UnityEngine;
using System.Collections.Generic; //Needed for use of Dictionary,List
using System;
using UnityEngine.UI;
// helps to locate the path of the files so the data files can be read

public class LevelsController : MonoBehaviour{

	string selectedRestaurantScene;


	int levelID;
	int selectedRestaurant;
	GameObject scrollRectContent;
	GameObject selectLevelPopup;
	GameObject startLevelPopup,upgradeKitchenPopup;
	public GameObject lockImagePrefab;

    public Canvas canvas;

	public static int selectedLevel; // accessible by public, static by class only
	public static bool isLevelSelectionScene;
	public AudioClip buttonClicked;
	AudioSource AS;

	void Start () {
		AudioController.currentSoundScene = AudioController.CurrentSoundScene.GameStart;
		AS = GetComponent<AudioSource> ();
		selectedRestaurantScene = "0-FastFood-Restaurant";

		selectedRestaurant = MapController.selectedRestaurant; //Initiating from MapController
		levelID = 0;

		isLevelSelectionScene = true;

		selectLevelPopup = GameObject.Find ("Canvas").transform.FindChild ("SelectLevel-Popup").gameObject;
		startLevelPopup = GameObject.Find ("Canvas").transform.FindChild ("StartLevel-Popup").gameObject;
        
        upgradeKitchenPopup = canvas.transform.Find("UpgradeKitchenPopup").gameObject;
		scrollRectContent = selectLevelPopup.transform.Find ("Levels-ScrollRect").transform.Find ("Content").gameObject;

		// A missing key returns the emptyInt default, so this branch runs once; the flag is then
		// set so saved progress is not locked again on later visits.
		if (PlayerPrefs.GetInt (SharedPreferences.allLevelsOfRestaurantsInitiallyLocked, (int)SharedPreferences.SharedPrefs.emptyInt) == (int)SharedPreferences.SharedPrefs.emptyInt) {
			PlayerPrefs.SetInt (SharedPreferences.allLevelsOfRestaurantsInitiallyLocked, (int)SharedPreferences.SharedPrefs.boolTrue);
			lockAllLevelsForRestaurants ();
		}

		checkCompletedLevelsForRestaurant ();

		InitSideOrderForEveryLevel ();
	}

	void InitSideOrderForEveryLevel() {

		// Reads the restaurant's first side-order count with a default of 1; any value below 2 is
		// rewritten as 1, so the key always exists afterwards, and values of 2 or more are kept.
		if(PlayerPrefs.GetInt(SharedPreferences.sideOrderMaxCounts[MapController.selectedRestaurant,0], 1) < 2) {
			PlayerPrefs.SetInt(SharedPreferences.sideOrderMaxCounts[MapController.selectedRestaurant,0],1);
		}
	}

	void lockAllLevelsForRestaurants(){
		for (int rest = 0; rest < GameData.totalRestaurants; rest++) {
			// Level 0 of each restaurant is stored as boolFalse, meaning unlocked with no stars,
			// and every later level is stored as levelLocked.
			PlayerPrefs.SetInt (SharedPreferences.restaurantAndLevels [rest, 0], (int)SharedPreferences.SharedPrefs.boolFalse);
			for (int levels = 1; levels < GameData.totalLevels; levels++) {
				PlayerPrefs.SetInt (SharedPreferences.restaurantAndLevels [rest, levels], (int)SharedPreferences.SharedPrefs.levelLocked);
			}		
		}
	}

	void checkCompletedLevelsForRestaurant(){
		for (int levels = 0; levels < GameData.totalLevels; levels++) {
			// The scroll content's children are named by level index ("0", "1", …), and each has a
			// Stars child holding the star images.
			GameObject starObj = scrollRectContent.transform.Find (levels.ToString()).transform.Find ("Stars").gameObject;
			// The stored value is either the star count or the levelLocked marker; a missing key
			// is read as boolFalse.
			int earnedStars = PlayerPrefs.GetInt (SharedPreferences.restaurantAndLevels [selectedRestaurant, levels], (int)SharedPreferences.SharedPrefs.boolFalse);

			if (earnedStars == (int)SharedPreferences.SharedPrefs.levelLocked) {
				GameObject lockImage = Instantiate (lockImagePrefab, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
				lockImage.transform.SetParent (starObj.transform, false);
			} else {
				// Activates the first earnedStars children in order, so a count of 2 lights stars
				// 0 and 1; the count must not exceed the number of star children.
				for (int stars = 0; stars < earnedStars; stars++) {
					//Sets the Earned stars in the Scroll List 
					starObj.transform.GetChild (stars).gameObject.SetActive (true);
				}
			}		
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void SelectedLevel(int currentLevel){
		Debug.Log ("Restaurant: " + selectedRestaurant + " Level: " + currentLevel + " Earned Stars: " + PlayerPrefs.GetInt(SharedPreferences.restaurantAndLevels[selectedRestaurant,currentLevel], (int)SharedPreferences.SharedPrefs.boolFalse));
		//If level locked, do not select
		if (PlayerPrefs.GetInt(SharedPreferences.restaurantAndLevels[selectedRestaurant,currentLevel], (int)SharedPreferences.SharedPrefs.boolFalse) == (int)SharedPreferences.SharedPrefs.levelLocked) {
			return;
		}

		levelID = currentLevel;

		// Restaurants 5 to 8 and any other index share one scene. The default case also resets
		// selectedRestaurant to 0, so later PlayerPrefs lookups in this screen read restaurant 0.
		switch (selectedRestaurant) {
		case 0:
			selectedRestaurantScene = "0-FastFood-Restaurant";
			break;
		case 1:
			selectedRestaurantScene = "1-Bakery-Restaurant";
			break;
		case 2:
			selectedRestaurantScene = "2-Seafood-Restaurant";
			break;
		case 3:
			selectedRestaurantScene = "3-Pizza-Restaurant";
			break;
		case 4:
			selectedRestaurantScene = "4-Chinese-Restaurant";
			break;
		case 5:
			selectedRestaurantScene = "BeachRestaurant-c#";
			break;
		case 6:
			selectedRestaurantScene = "BeachRestaurant-c#";
			break;
		case 7:
			selectedRestaurantScene = "BeachRestaurant-c#";
			break;
		case 8:
			selectedRestaurantScene = "BeachRestaurant-c#";
			break;
		default:
			selectedRestaurantScene = "BeachRestaurant-c#";
			selectedRestaurant = 0;
			break;
		}

		InitSelectedLevelMissionSpecifics ();

        // Sets upgradeFrom to boolFalse on this path, while KitchenUpgradesClicked sets boolTrue,
        // so the flag records which of the two paths opened the upgrade popup.
        PlayerPrefs.SetInt(SharedPreferences.upgradeFrom, (int)SharedPreferences.SharedPrefs.boolFalse);
        
        GameObject.Find ("Canvas").transform.FindChild ("UpgradeKitchenPopup").gameObject.SetActive (true);
	}

	void InitSelectedLevelMissionSpecifics() {

		// Both values are cleared here and then overwritten at once by StartLevel.
		MainGameController.gameTimer = 0;
		MainGameController.mission = 0;
		StartLevel();
	}

	void StartLevel() {
		MainGameController.gameTimer = GameData.timePerLevel; 
		// The requirement table is indexed by level and by the integer value of boolFalse as its
		// column.
		MainGameController.mission = GameData.levelMissionsRequirement [levelID, (int)SharedPreferences.SharedPrefs.boolFalse];

		selectedLevel = levelID;

		selectLevelPopup.SetActive (false);
		startLevelPopup.SetActive (true);

		Text levelInfoLabel = startLevelPopup.transform.FindChild ("Background").transform.FindChild ("LevelInfo-Label").GetComponent<Text> ();
		// Splits the timer into minutes and seconds, so a timer of 150 shows 2 minutes and 30
		// seconds.
		levelInfoLabel.text = "You need to earn: $" + MainGameController.mission +"\nTime: " +Mathf.FloorToInt(MainGameController.gameTimer/60.0f).ToString()+ " minutes "+ (MainGameController.gameTimer % 60).ToString() + " seconds";
	}

	public void BackClicked(){
		playButtonSound ();
		Debug.Log ("Back Clicked");
		Application.LoadLevel ("RestaurantsLayer");
	}


	public void NextClicked(){
		playButtonSound ();
		Debug.Log ("Next Clicked");

		int earnedStars = (int)SharedPreferences.SharedPrefs.boolFalse;
		for (int level = 0; level < GameData.totalLevels; level++) {
			// GetInt without a default returns 0 for a missing key. After the loop, levelID holds
			// the highest index whose value is at least boolFalse, or its earlier value if no
			// level qualifies.
			earnedStars = PlayerPrefs.GetInt (SharedPreferences.restaurantAndLevels [selectedRestaurant, level]);
			//Remember the last unlocked level
			if(earnedStars >= (int)SharedPreferences.SharedPrefs.boolFalse) {
				levelID = level;
			}
		}
		//Using "SelectedLevel" Func to start the level, so all checks can be done in that function
		SelectedLevel (levelID);
	}

	public void ConfirmStartButtonPressed(){
		playButtonSound ();
		isLevelSelectionScene = false;
		// Loads the scene chosen in SelectedLevel. If no level was ever selected, this is the
		// fast-food scene set in Start.
		Application.LoadLevel (selectedRestaurantScene);
	}

	public void ConfirmCrossButtonPressed(){
		playButtonSound ();
		startLevelPopup.SetActive (false);
		selectLevelPopup.SetActive (true);
	}
    public void KitchenUpgradesClicked()
    {
        playButtonSound();
        selectLevelPopup.SetActive(false);
        upgradeKitchenPopup.SetActive(true);
        PlayerPrefs.SetInt(SharedPreferences.upgradeFrom, (int)SharedPreferences.SharedPrefs.boolTrue);
    }
	void playButtonSound() {
		// Plays the click only when the stored effects volume differs from emptyInt. A missing key
		// defaults to boolTrue, and the stored volume is also used as the PlayOneShot scale.
		if (PlayerPrefs.GetFloat (SharedPreferences.effectsVolumn, (float)SharedPreferences.SharedPrefs.boolTrue) != (float)SharedPreferences.SharedPrefs.emptyInt) {
			AS.PlayOneShot (buttonClicked, PlayerPrefs.GetFloat (SharedPreferences.effectsVolumn, (float)SharedPreferences.SharedPrefs.boolTrue));
		}	}
}
