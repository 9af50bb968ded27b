using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;


///<summary>
///	The MapController class is attached to the Map screen scene.
///
/// <para>
/// This class handles restaurants unlocking logic, Daily login rewards and  
/// touch controls of restaurant buildings and GUI buttons of Map screen.
/// </para>
///</summary>
public class MapController : MonoBehaviour
{

    /// <summary>
    /// The id of selected restaurant.
    /// </summary>
    public static int selectedRestaurant;

    /// <summary>
    /// Array of all map restaurants.
    /// </summary>
    public GameObject[] allRestaurants;

    /// <summary>
    /// The material to show unlocked restaurants.
    /// </summary>
    public Material unlockedRestaurant;

    /// <summary>
    /// The Canvas attached to this scene. All of the GUI elements of this scene
    /// are attache to it.
    /// </summary>
    public Canvas canvas;

    /// <summary>
    /// The daily reward amount.
    /// </summary>
    private int dailyRewardAmount;

    /// <summary>
    /// The required xp to unlock current restaurant.
    /// </summary>
    private int restaurantRequiredXp;

    /// <summary>
    /// The required coins to unlock current restaurant.
    /// </summary>
    private int restaurantRequiredCoins;

    /// <summary>
    /// The required diamonds to unlock current restaurant.
    /// </summary>
    private int restaurantRequiredDiamonds;

    /// <summary>
    /// If false the player wont be able to touch any restaurant on map.
    /// </summary>
    private bool allowRestaurantTouch;

    /// <summary>
    /// Reference to the coins text.
    /// </summary>
    private Text coins;

    /// <summary>
    /// Reference to the diamonds text.
    /// </summary>
    private Text diamonds;

    /// <summary>
    /// Reference to the xp text.
    /// </summary>
    private Text xp;

    /// <summary>
    /// Reference to the locked restaurant popup.
    /// </summary>
    private GameObject lockedRestaurantPopup;

    /// <summary>
    /// Reference to the settings popup.
    /// </summary>
    private GameObject settingsPopup;

    /// <summary>
    /// Reference to the (add) coins popup.
    /// </summary>
    private GameObject addCoinsPopup;

    /// <summary>
    /// Reference to the (add) diamonds popup.
    /// </summary>
    private GameObject addDiamondsPopup;

    /// <summary>
    /// Reference to the daily login reward popup.
    /// </summary>
    private GameObject dailyLoginRewardPopup;

    /// <summary>
    /// Reference to the background image of locked restaurant popup.
    /// </summary>
    private GameObject backgroundImage;

    /// <summary>
    /// Reference to the play / unlock button of locked restaurant popup.
    /// </summary>
    public GameObject playButton;

    /// <summary>
    /// Reference to the required xp gameobject.
    /// </summary>
    public GameObject xpLabel;

    /// <summary>
    /// Reference to the required coins gameobject.
    /// </summary>
    public GameObject coinsLabel;

    /// <summary>
    /// Reference to the required diamonds gameobject.
    /// </summary>
    public GameObject diamondsLabel;

    /// <summary>
    /// Reference to the Fast-food restaurant bar.
    /// </summary>
    public GameObject FastFoodBar;

    /// <summary>
    /// Reference to the bakery restaurant bar.
    /// </summary>
    public GameObject BakeryBar;

    /// <summary>
    /// Reference to the sea food restaurant bar.
    /// </summary>
    public GameObject SeafoodBar;

    /// <summary>
    /// Reference to the pizza restaurant bar.
    /// </summary>
    public GameObject PizzaBar;

    /// <summary>
    /// Reference to the sushi restaurant bar.
    /// </summary>
    public GameObject SushiBar;

    /// <summary>
    /// Buttons' click sound.
    /// </summary>
    public AudioClip buttonClicked;

    /// <summary>
    /// Unlock button's click sound.
    /// </summary>
    public AudioClip UnlockSound;

    /// <summary>
    /// Refererence to the audio source attached to this scene.
    /// </summary>
    private AudioSource audS;

    /// <summary>
    /// Default hit info object used to detetc touches.
    /// </summary>
    private RaycastHit hitInfo;

    /// <summary>
    /// Default ray to cast to detetc touches.
    /// </summary>
    private Ray ray;

    /// <summary>
    /// Starts this class efore Update() method.
    /// <para>Set sound scene (GameStart) as current sound scene, initialise all
    /// the references of variables, checks unlocked restaurants and player's 
    /// daily login status.</para>
    /// </summary>
    void Start()
    {

        // Start runs CheckDailyLoginStatus before it decides allowRestaurantTouch, because
        // ShowRewardUI may activate the reward popup. That popup must already be active when the
        // popup check runs.
        audS = GetComponent<AudioSource>();

        //Set current sound scene..
        AudioController.currentSoundScene = 
            AudioController.CurrentSoundScene.GameStart;

        // WaitForSeconds in EnableRestaurantTouch and openMenu counts scaled time. A timeScale of
        // 0 would stall both, so it is forced back to 1 here.
        Time.timeScale = 1;


        /*Resetting all Tutorial flags on first load...*/
        if (PlayerPrefs.GetInt(SharedPreferences.mapControllerLoadingFirstTime,
            0) == 0)
        {
            //Saving first load flag...
            PlayerPrefs.SetInt(SharedPreferences.mapControllerLoadingFirstTime,
                1);
            // The first-load flag is saved before the loop, so the tutorial keys are zeroed only
            // once per install. Every key in both dimensions of the tutorialCompleted table is
            // reset.
            for (int i = 0; i <
                SharedPreferences.tutorialCompleted.GetLength(0); i++)
            {
                for (int j = 0;
                    j <
                    SharedPreferences.tutorialCompleted.GetLength(1); j++)
                {
                    PlayerPrefs.SetInt(SharedPreferences.tutorialCompleted[i,
                        j], 0);
                }
            }
        }


        // Setting default selected restaurant value...
        selectedRestaurant = 0;
        // Setting daily reward to its default value...
        dailyRewardAmount = 500;


        // Getting reference to the "Coins-Text" bakground GUI element...
        coins =
            canvas.transform.Find("Coins-Background").transform
                .Find("Coins-Text").gameObject.GetComponent<Text>();

        // Getting reference to the "Diamonds-Text" bakground GUI element...
        diamonds =
            canvas.transform.Find("Diamonds-Background")
                .transform.Find("Diamonds-Text").gameObject.GetComponent
                <Text>();

        // Getting reference to the "Xp-Text" bakground GUI element...
        xp =
            canvas.transform.Find("Xp-Background").transform
                .Find("Xp-Text").gameObject.GetComponent<Text>();


        // Getting reference to the locked restaurant popup attached on canvas.
        lockedRestaurantPopup =
            (canvas.transform.Find("LockedRestaurantPopup")).gameObject;
        // Getting reference to the restaurant image of locked restaurant popup.
        backgroundImage =
            (lockedRestaurantPopup.transform.GetChild(0)).gameObject;


        // Getting reference to the settings popup attached on canvas.
        settingsPopup = canvas.transform.Find("SettingsPopup").gameObject;


        // Getting reference to the add coins popup attached on canvas.
        addCoinsPopup = (canvas.transform.Find("AddCoinsPopup")).gameObject;


        // Getting reference to the add diamonds popup attached on canvas.
        addDiamondsPopup =
            (canvas.transform.Find("AddDiamondsPopup")).gameObject;


        // Getting reference to the daily login reward popup attached on canvas.
        dailyLoginRewardPopup =
            (canvas.transform.Find("DailyLoginRewardPopup")).gameObject;


        // Checking which restaurants are unlocked by player...
        CheckUnlockedRestaurants();

        // Checking player's daily login status...
        CheckDailyLoginStatus();
        
        
        //Check if any of the pop up is activated
        if (!lockedRestaurantPopup.activeInHierarchy &&
            !settingsPopup.activeInHierarchy && !addCoinsPopup.activeInHierarchy
            && !addDiamondsPopup.activeInHierarchy && !dailyLoginRewardPopup.activeInHierarchy)
        {
            // If no pop up is active than allow touches on buildings...
            allowRestaurantTouch = true;
        }
        else
        {
            // A pop up is active so prevent touches on buildings...
            allowRestaurantTouch = false;
        }
    }


    /// <summary>
    /// Checks the unlocked restaurants array.
    /// <para>This function checks each restaurant up to to the latest unlocked
    /// restaurant and set the unlocked restaurant material file to restaurants
    /// depending on what restaurants are unlocked.
    /// </para>
    ///</summary>
    private void CheckUnlockedRestaurants()
    {

        // With no saved value this is 0, so a fresh save checks only restaurant 0.
        int latestRestaurant =
            PlayerPrefs.GetInt(SharedPreferences.latestUnlockedRestaurant, 0);

        for (int i = 0; i <= latestRestaurant; i++)
        {
            // Only indices 0 to 4 are handled. A restaurant is shown unlocked only if its index is
            // no higher than latestUnlockedRestaurant and its own flag is "yes". allRestaurants
            // must hold an entry for each index this loop reaches.
            if (i == 0 && PlayerPrefs.GetString(SharedPreferences.isRestaurant0Unlocked,
                "no") == "yes")
            {

                allRestaurants[0].GetComponent<Renderer>().material =
                    unlockedRestaurant;

            }
            else if (i == 1 && PlayerPrefs.GetString(SharedPreferences.isRestaurant1Unlocked,
                "no") == "yes")
            {

                allRestaurants[1].GetComponent<Renderer>().material =
                    unlockedRestaurant;

            }
            else if (i == 2 && PlayerPrefs.GetString(SharedPreferences.isRestaurant2Unlocked,
                "no") == "yes")
            {

                allRestaurants[2].GetComponent<Renderer>().material =
                    unlockedRestaurant;

            }
            else if (i == 3 && PlayerPrefs.GetString(SharedPreferences.isRestaurant3Unlocked,
                "no") == "yes")
            {

                allRestaurants[3].GetComponent<Renderer>().material =
                    unlockedRestaurant;

            }
            else if (i == 4 && PlayerPrefs.GetString(SharedPreferences.isRestaurant4Unlocked,
                "no") == "yes")
            {

                allRestaurants[4].GetComponent<Renderer>().material =
                    unlockedRestaurant;

            }
        }
    }


    /// <summary>
    /// Checks the daily login status.
    /// <para>This function checks if the player has logged in on consecutive
    /// days, resets the streak after two or more days of absence and shows
    /// the daily reward if it has not been received yet.
    /// </para>
    /// </summary>
    private void CheckDailyLoginStatus()
    {

        // Get current Date and time of the system...
        DateTime currentDate = DateTime.Now;

        // Save current date and time in mobile memory and prevent re-writing if 
        // its already stored...
        if (PlayerPrefs.GetString(SharedPreferences.dailyLoginSavedDate,
            string.Empty) == string.Empty)
        {
            // Saving system date and time in phone memory...
            PlayerPrefs.SetString(SharedPreferences.dailyLoginSavedDate,
                currentDate.ToString());
            // On the first run the streak starts at day 1 with the reward unclaimed, so the very
            // first launch shows the 500-coin popup.
            PlayerPrefs.SetInt(SharedPreferences.dailyLoginDayNumber, 1);
            PlayerPrefs.SetString(SharedPreferences.recievedDailyReward,
                "false");
        }

        // Get the stored date and time...
        DateTime dateFromMobileMemory =
            Convert.ToDateTime(PlayerPrefs.GetString(
                SharedPreferences.dailyLoginSavedDate, string.Empty));
        // A login exactly one calendar day after the saved date extends the streak. Only the Date
        // parts are compared, so the time of day is ignored: saved at 23:50 and opened at 00:10
        // the next day still counts. A login on the same calendar day matches neither branch and
        // leaves the day number and reward flag untouched.
        if (dateFromMobileMemory.Date.AddDays(1) == currentDate.Date)
        {
            // Next day player logged in...
            // Record current date...
            PlayerPrefs.SetString(SharedPreferences.dailyLoginSavedDate,
                currentDate.ToString());
            // Increment user login number...
            int dayNumber =
                PlayerPrefs.GetInt(SharedPreferences.dailyLoginDayNumber, 1);
            dayNumber++;
            PlayerPrefs.SetInt(SharedPreferences.dailyLoginDayNumber, dayNumber);
            PlayerPrefs.SetString(SharedPreferences.recievedDailyReward, "false");

        }
        else if (dateFromMobileMemory.Date.AddDays(2) == currentDate.Date ||
                 (currentDate - dateFromMobileMemory).Days >= 2)
        {
            // User has not logged in for last two or more days. Reset the 
            // daily login status and break the streak...
            // Record current date...
            PlayerPrefs.SetString(SharedPreferences.dailyLoginSavedDate,
                currentDate.ToString());
            // Reset value...
            PlayerPrefs.SetInt(SharedPreferences.dailyLoginDayNumber, 1);
            PlayerPrefs.SetString(SharedPreferences.recievedDailyReward, "false");
        }


        Debug.Log("Current date: " + currentDate);
        Debug.Log("Saved date: " +
                  PlayerPrefs.GetString(SharedPreferences.dailyLoginSavedDate,
                      string.Empty));

        // If player has not recieved the reward show the daily reward popup...
        if (PlayerPrefs.GetString(SharedPreferences.recievedDailyReward) == "false")
        {
            // The flag is written before the popup is shown, so the popup appears at most once per
            // saved date, whether or not Okay is pressed.
            PlayerPrefs.SetString(SharedPreferences.recievedDailyReward, "true");
            // The reward is 500 + (dayNumber - 1) * 100, so day 1 gives 500 and day 4 gives 800.
            // ShowRewardUI adds onto the field, so it depends on Start setting the field to 500
            // just before.
            ShowRewardUI();
        }
    }


    /// <summary>
    /// Shows the daily login reward UI.
    /// <para>This function shows the daily login reward popup to player with
    /// the current reward amount. The reward increases with each consecutive
    /// login day...
    /// </para>
    /// </summary>
    private void ShowRewardUI()
    {
        // Get the day number to decide the reward amount... 
        int dayNumber =
            PlayerPrefs.GetInt(SharedPreferences.dailyLoginDayNumber, 0);

        //Activate the daily reward pop up...
        dailyLoginRewardPopup.SetActive(true);

        //Get the reward label...
        Text rewardLabel =
            dailyLoginRewardPopup.transform.GetChild(0)
                .FindChild("Reward-Label").GetComponent<Text>();

        //Calculate reward amount...
        dailyRewardAmount += ((dayNumber - 1) * 100);

        //Show the reward amount...
        rewardLabel.text = "Daily Reward Coins: " + dailyRewardAmount;
    }


    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {

        // Update score at each frame...
        updateScoreUI();

        // Check for player's restaurant selection to enter...
        checkPlayerSelection();
    }


    /// <summary>
    /// Updates the score UI on map screen at each frame
    /// </summary>
    private void updateScoreUI()
    {

        // The balances are read from PlayerPrefs every frame, so any change to these keys, such as
        // a purchase or unlock, shows on the next frame.
        coins.text = PlayerPrefs.GetInt(SharedPreferences.coinsCount, 0).ToString();
        diamonds.text = PlayerPrefs.GetInt(SharedPreferences.diamondsCount,
            0).ToString();
        xp.text = PlayerPrefs.GetInt(SharedPreferences.xpCount, 0).ToString();
    }


    /// <summary>
    /// Checks the player's restaurant selection to open.
    /// <para>This function casts default ray to detect touches on any restaurant
    /// building of Map screen.</para>
    /// </summary>
    private void checkPlayerSelection()
    {

        // Only the first touch is read, and only while it is in the Moved phase. Mouse input
        // counts only on the frame the left button goes down.
        if (Input.touches.Length > 0 &&
            Input.touches[0].phase == TouchPhase.Moved)
        {
            ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
        }
        else if (Input.GetMouseButtonDown(0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        }
        else
        {
            // With no new input there is no fresh ray, so the raycast is skipped rather than
            // reusing the previous frame's ray.
            return;
        }

        /*---THIS WILL CHECK USER TOUCH ON BUILDINGS---*/
        if (Physics.Raycast(ray, out hitInfo))
        {

            GameObject restaurant = hitInfo.transform.gameObject;

            // Both the "restaurant" tag and the touch flag are required. startSelectedRestaurant
            // then also refuses while any popup is active.
            if (restaurant.tag == "restaurant" && allowRestaurantTouch)
            {
                startSelectedRestaurant(restaurant);
            }
        }
    }


    /// <summary>
    /// Starts the touched restaurant.
    /// <para>If no popup is open, this function reads the restaurant number
    /// from the touched building's name and shows the restaurant select popup
    /// with a play or unlock button.
    /// </para>
    /// </summary>
    private void startSelectedRestaurant(GameObject restaurant)
    {

        // This mirrors the popup check in Start. Settings and purchase popups do not clear
        // allowRestaurantTouch, so this check is what blocks building taps while they are open.
        if (!lockedRestaurantPopup.activeInHierarchy &&
            !settingsPopup.activeInHierarchy && !addCoinsPopup.activeInHierarchy
            && !addDiamondsPopup.activeInHierarchy && !dailyLoginRewardPopup.activeInHierarchy)
        {

            char[] ch = "0123456789".ToCharArray();

            // The restaurant number is everything from the first digit to the end of the object
            // name, so "Restaurant3" gives 3. A name with no digit makes IndexOfAny return -1, and
            // Substring then throws. Characters after the digits make int.Parse throw.
            int startIndex = restaurant.name.IndexOfAny(ch);
            string restaurantNumber = restaurant.name.Substring(startIndex);
            selectedRestaurant = int.Parse(restaurantNumber);
            
            // Touch is switched off at once. A held touch keeps reporting Moved on every frame and
            // would otherwise reopen the popup repeatedly.
            allowRestaurantTouch = false;

            DisplayRestaurantSelectPopup(selectedRestaurant);
        }
    }


    /// <summary>
    /// Displays the restaurant select popup.
    /// <para>This function checks if the restaurant player selected is already
    /// unlocked or not and shows the player a play or unlock button with
    /// restaurant details.
    /// </para>
    /// </summary>
    private void DisplayRestaurantSelectPopup(int restaurantID)
    {

        playButtonSound();


        // The restaurant image is loaded from Resources by id, so "GUI/Select-Restaurant/0" to
        // "GUI/Select-Restaurant/4" must exist. Resources.Load returns null for a missing path.
        backgroundImage.GetComponent<Image>().sprite =
            Resources.Load<Sprite>("GUI/Select-Restaurant/" +
                                   restaurantID);

        // The branches must follow the same unlocked-flag tests as
        // LockedRestaurantPopupUnlockClicked, so the button shown and the action taken always
        // agree.
        if (selectedRestaurant == 0 && PlayerPrefs.GetString(SharedPreferences.isRestaurant0Unlocked,
            "no") == "yes")
        {

            // Activate play button!
            playButton.GetComponent<Image>().sprite =
                Resources.Load<Sprite>("GUI/Select-Restaurant/start");

            // Settin default value...
            xpLabel.GetComponent<Text>().text = string.Empty;
            coinsLabel.GetComponent<Text>().text = string.Empty;
            diamondsLabel.GetComponent<Text>().text = string.Empty;

        }
        else if (selectedRestaurant == 1 && PlayerPrefs.GetString(SharedPreferences.isRestaurant1Unlocked,
            "no") == "yes")
        {

            // Activate play button!
            playButton.GetComponent<Image>().sprite =
                Resources.Load<Sprite>("GUI/Select-Restaurant/start");

            // Settin default value...
            xpLabel.GetComponent<Text>().text = string.Empty;
            coinsLabel.GetComponent<Text>().text = string.Empty;
            diamondsLabel.GetComponent<Text>().text = string.Empty;

        }
        else if (selectedRestaurant == 2 && PlayerPrefs.GetString(SharedPreferences.isRestaurant2Unlocked,
            "no") == "yes")
        {

            // Activate play button!
            playButton.GetComponent<Image>().sprite =
                Resources.Load<Sprite>("GUI/Select-Restaurant/start");

            // Settin default value...
            xpLabel.GetComponent<Text>().text = string.Empty;
            coinsLabel.GetComponent<Text>().text = string.Empty;
            diamondsLabel.GetComponent<Text>().text = string.Empty;

        }
        else if (selectedRestaurant == 3 && PlayerPrefs.GetString(SharedPreferences.isRestaurant3Unlocked,
            "no") == "yes")
        {

            // Activate play button!
            playButton.GetComponent<Image>().sprite =
                Resources.Load<Sprite>("GUI/Select-Restaurant/start");

            // Settin default value...
            xpLabel.GetComponent<Text>().text = string.Empty;
            coinsLabel.GetComponent<Text>().text = string.Empty;
            diamondsLabel.GetComponent<Text>().text = string.Empty;

        }
        else if (selectedRestaurant == 4 && PlayerPrefs.GetString(SharedPreferences.isRestaurant4Unlocked,
            "no") == "yes")
        {

            // Activate play button!
            playButton.GetComponent<Image>().sprite =
                Resources.Load<Sprite>("GUI/Select-Restaurant/start");

            // Settin default value...
            xpLabel.GetComponent<Text>().text = string.Empty;
            coinsLabel.GetComponent<Text>().text = string.Empty;
            diamondsLabel.GetComponent<Text>().text = string.Empty;

        }
        else
        {

            //Toggle restaurant bar!
            if (selectedRestaurant == 0)
            {

                // Ids map to bars as 0 fast food, 1 bakery, 2 seafood, 3 pizza and 4 sushi. Only
                // one bar is activated per popup opening.
                FastFoodBar.SetActive(true);

            }
            else if (selectedRestaurant == 1)
            {

                BakeryBar.SetActive(true);

            }
            else if (selectedRestaurant == 2)
            {

                SeafoodBar.SetActive(true);

            }
            else if (selectedRestaurant == 3)
            {

                PizzaBar.SetActive(true);

            }
            else if (selectedRestaurant == 4)
            {

                SushiBar.SetActive(true);

            }


            //Setting required score...
            restaurantRequiredXp =
                GameData.unlockRestaurantsRequirements[restaurantID, 0];
            // Columns of unlockRestaurantsRequirements are 0 xp, 1 coins and 2 diamonds. These
            // fields are set only for locked restaurants, which is the only case where the unlock
            // branch reads them.
            restaurantRequiredCoins =
                GameData.unlockRestaurantsRequirements[restaurantID, 1];
            restaurantRequiredDiamonds =
                GameData.unlockRestaurantsRequirements[restaurantID, 2];


            //Activate unlock button!
            playButton.GetComponent<Image>().sprite =
                Resources.Load<Sprite>("GUI/Select-Restaurant/unlock");
        }

        //Enable start popup... 
        lockedRestaurantPopup.SetActive(true);
    }


    /// <summary>
    /// Locked restaurant popup play / unlock button was clicked.
    /// <para>If the player presses the play button the level layer is opened
    /// and if player has touched on unlock button then it will check player's
    /// required xp coins and diamonds to unlock the selected restaurant.</para>
    /// </summary>
    public void LockedRestaurantPopupUnlockClicked()
    {

        // The order matters: an unlocked restaurant loads LevelsLayer, and otherwise the unlock is
        // attempted. If any of xp, coins or diamonds is short, nothing happens and the popup stays
        // open with touch still off.
        if (selectedRestaurant == 0 && PlayerPrefs.GetString(SharedPreferences.isRestaurant0Unlocked,
            "no") == "yes")
        {

            lockedRestaurantPopup.SetActive(false);
            Application.LoadLevel("LevelsLayer");

        }
        else if (selectedRestaurant == 1 && PlayerPrefs.GetString(SharedPreferences.isRestaurant1Unlocked,
            "no") == "yes")
        {

            lockedRestaurantPopup.SetActive(false);
            Application.LoadLevel("LevelsLayer");

        }
        else if (selectedRestaurant == 2 && PlayerPrefs.GetString(SharedPreferences.isRestaurant2Unlocked,
            "no") == "yes")
        {

            lockedRestaurantPopup.SetActive(false);
            Application.LoadLevel("LevelsLayer");


        }
        else if (selectedRestaurant == 3 && PlayerPrefs.GetString(SharedPreferences.isRestaurant3Unlocked,
            "no") == "yes")
        {

            lockedRestaurantPopup.SetActive(false);
            Application.LoadLevel("LevelsLayer");


        }
        else if (selectedRestaurant == 4 && PlayerPrefs.GetString(SharedPreferences.isRestaurant4Unlocked,
            "no") == "yes")
        {

            lockedRestaurantPopup.SetActive(false);
            Application.LoadLevel("LevelsLayer");


        }
        else if (PlayerPrefs.GetInt(SharedPreferences.xpCount, 0) >=
                 restaurantRequiredXp &&
                 PlayerPrefs.GetInt(SharedPreferences.coinsCount, 0) >=
                 restaurantRequiredCoins &&
                 PlayerPrefs.GetInt(SharedPreferences.diamondsCount, 0) >=
                 restaurantRequiredDiamonds)
        {

            lockedRestaurantPopup.SetActive(false);

            //Assign new value to latest unlocked restaurant variable...
            PlayerPrefs.SetInt(
                SharedPreferences.latestUnlockedRestaurant, 4);


            //Get current saved socre...
            int coinsCount =
                PlayerPrefs.GetInt(SharedPreferences.coinsCount, 0);
            int diamondsCount =
                PlayerPrefs.GetInt(SharedPreferences.diamondsCount, 0);
            int xpCount = PlayerPrefs.GetInt(SharedPreferences.xpCount, 0);


            Debug.LogError("-> C:\t" + restaurantRequiredCoins);
            Debug.LogError("-> D:\t" + restaurantRequiredDiamonds);
            Debug.LogError("-> X:\t" + restaurantRequiredXp);
            
            //Deduct the required score...
            coinsCount -= restaurantRequiredCoins;
            diamondsCount -= restaurantRequiredDiamonds;
            xpCount -= restaurantRequiredXp;


            //Save all scores...
            PlayerPrefs.SetInt(SharedPreferences.coinsCount, coinsCount);
            PlayerPrefs.SetInt(SharedPreferences.diamondsCount,
                diamondsCount);
            PlayerPrefs.SetInt(SharedPreferences.xpCount, xpCount);


            //Save unlocked restaurant...
            if (selectedRestaurant == 0)
            {

                // The unlock flag is written only after the balances are saved. The scene load
                // that follows then reads it as unlocked.
                PlayerPrefs.SetString(SharedPreferences.isRestaurant0Unlocked,
                    "yes");

            }
            else if (selectedRestaurant == 1)
            {

                PlayerPrefs.SetString(SharedPreferences.isRestaurant1Unlocked,
                    "yes");

            }
            else if (selectedRestaurant == 2)
            {

                PlayerPrefs.SetString(SharedPreferences.isRestaurant2Unlocked,
                    "yes");

            }
            else if (selectedRestaurant == 3)
            {

                PlayerPrefs.SetString(SharedPreferences.isRestaurant3Unlocked,
                    "yes");

            }
            else if (selectedRestaurant == 4)
            {

                PlayerPrefs.SetString(SharedPreferences.isRestaurant4Unlocked,
                    "yes");

            }

            // Open level screen layer to start the game...
            Application.LoadLevel("LevelsLayer");

        }
    }


    /// <summary>
    /// Locked restaurant popup's cross (X) was clicked.
    /// <para>This fucntion closes locked restaurant popup and enables the player
    /// to touch the buildings once again...
    /// </para>
    /// </summary>
    public void LockedRestaurantPopupCrossClicked()
    {

        // Only one bar is active at a time, because DisplayRestaurantSelectPopup activates exactly
        // one. The else-if chain therefore hides that one.
        playButtonSound();

        Debug.Log("LockedRestaurantPopupCross Clicked");

        //Check which restaurant is selected!
        if (BakeryBar.activeInHierarchy)
        {

            BakeryBar.SetActive(false);

        }
        else if (SeafoodBar.activeInHierarchy)
        {

            SeafoodBar.SetActive(false);

        }
        else if (SushiBar.activeInHierarchy)
        {

            SushiBar.SetActive(false);

        }
        else if (PizzaBar.activeInHierarchy)
        {

            PizzaBar.SetActive(false);

        }
        else if (FastFoodBar.activeInHierarchy)
        {

            FastFoodBar.SetActive(false);

        }


        lockedRestaurantPopup.SetActive(false);


        // Touch comes back after a one-second delay rather than immediately, so a touch still
        // moving after the close does not select a building underneath.
        StartCoroutine(EnableRestaurantTouch());
    }


    /// <summary>
    /// Settings button was clicked.
    /// <para>This function opens settings popup to enable player to change the
    /// sound effects and music volumns and switch on / off soundtrack.</para>
    /// </summary>
    public void SettingsClicked()
    {

        playButtonSound();

        Debug.Log("Settings Clicked");

        // allowRestaurantTouch is left on here. startSelectedRestaurant refuses while this popup
        // is active. The same holds for the add coins and add diamonds popups.
        settingsPopup.SetActive(true);
    }


    /// <summary>
    /// Settings popup's cross (X) was clicked.
    /// <para>This function closes settings popup and enables the player
    /// to touch the buildings once again...
    /// </para>
    /// </summary>
    public void SettingsPopupCrossClicked()
    {

        playButtonSound();

        Debug.Log("SettingsPopupCross Clicked");

        settingsPopup.SetActive(false);

        StartCoroutine(EnableRestaurantTouch());
    }


    /// <summary>
    /// Achievements button was clicked.
    /// <para>This function plays the button sound and logs the click.</para>
    /// </summary>
    public void AchievementsClicked()
    {

        playButtonSound();

        Debug.Log("Achievements Clicked");
    }


    /// <summary>
    /// Starts the Menu scene.
    /// <para>This function triggers the courotiine (openMenu()) which is
    /// responsible to open menu screen.</para>
    /// </summary>
    public void MenuClicked()
    {

        playButtonSound();

        Debug.Log("Menu Clicked");

        StartCoroutine(openMenu());
    }


    /// <summary>
    /// Enable player to touch restaurant building.
    /// <para>Sets allowRestaurantTouch to true after specific delay.</para>
    /// </summary>
    /// <returns>The restaurant touch.</returns>
    IEnumerator EnableRestaurantTouch()
    {

        // This waits one second of scaled time, which relies on timeScale having been set to 1 in
        // Start.
        yield return new WaitForSeconds(1f);

        allowRestaurantTouch = true;
    }


    /// <summary>
    /// Add coins button was clicked.
    /// <para>This function opens addCoinsPopup.</para>
    /// </summary>
    public void AddCoinsClicked()
    {

        playButtonSound();

        Debug.Log("AddCoins Clicked");

        addCoinsPopup.SetActive(true);
    }


    /// <summary>
    /// Add diamonds button was clicked.
    /// <para>This function opens addDiamondsPopup.</para>
    /// </summary>
    public void AddGemsClicked()
    {

        playButtonSound();

        Debug.Log("AddGems Clicked");

        addDiamondsPopup.SetActive(true);
    }


    /// <summary>
    /// Buy coins pack.
    /// <para>This function checks for the specified item id to buy and
    /// requests the purchase from the store handler.</para>
    /// </summary>
    /// <param name="id">Identifier of selected item.</param>
    public void BuyCoinsPack(int id)
    {

        buyUnlockButtonSound();

        // Coin pack ids 1 to 3 map to store items 1 to 3. Any other id plays the sound and does
        // nothing.
        switch (id)
        {
            case 1:
                Debug.Log("--->> BUY COINS : 1  <<---");
                GetComponent<StoreHandler>().BuyItem(1);
                break;

            case 2:
                Debug.Log("--->> BUY COINS : 2  <<---");
                GetComponent<StoreHandler>().BuyItem(2);
                break;

            case 3:
                Debug.Log("--->> BUY COINS : 3  <<---");
                GetComponent<StoreHandler>().BuyItem(3);
                break;
	
            default:
                break;
        }
    }


    /// <summary>
    /// Buy diamonds pack.
    /// <para>This function checks for the specified item id to buy and
    /// requests the purchase from the store handler.</para>
    /// </summary>
    /// <param name="id">Identifier of selected item.</param>
    public void BuyDiamondsPack(int id)
    {

        buyUnlockButtonSound();

        switch (id)
        {
            // Diamond pack ids 1 to 3 map to store items 4 to 6, after the coin items. Any other
            // id is ignored.
            case 1:
                Debug.Log("--->> BUY DIAMONDS : 1  <<---");
                GetComponent<StoreHandler>().BuyItem(4);
                break;

            case 2:
                Debug.Log("--->> BUY DIAMONDS : 2  <<---");
                GetComponent<StoreHandler>().BuyItem(5);
                break;

            case 3:
                Debug.Log("--->> BUY DIAMONDS : 3  <<---");
                GetComponent<StoreHandler>().BuyItem(6);
                break;
	
            default:
                break;
        }
    }


    /// <summary>
    /// Closes the add coins popup.
    /// <para>This function closes addCoisPopup.</para>
    /// </summary>
    public void CloseAddCoinsPopup()
    {

        playButtonSound();

        Debug.Log("AddCoins Clicked");

        addCoinsPopup.SetActive(false);

        StartCoroutine(EnableRestaurantTouch());
    }


    /// <summary>
    /// Closes the add diamonds popup.
    /// <para>This function closes addDiamondsPopup.</para>
    /// </summary>
    public void CloseAddDiamondsPopup()
    {

        playButtonSound();

        Debug.Log("AddGems Clicked");

        addDiamondsPopup.SetActive(false);

        StartCoroutine(EnableRestaurantTouch());
    }


    /// <summary>
    /// Daily reward f okay button clicked.
    /// <para>This function closes the dailyLoginRewardPopup and also re-
    /// enables the restaurant touches to be enables on Map screen. It also
    /// adds coin to player's account according to set reward...</para>
    /// </summary>
    public void DailyLoginRewardOkayClicked()
    {

        buyUnlockButtonSound();

        dailyLoginRewardPopup.SetActive(false);

        StartCoroutine(EnableRestaurantTouch());


        //Adding reward to player's account...
        int coinsCount = PlayerPrefs.GetInt(SharedPreferences.coinsCount, 0);
        // dailyRewardAmount still holds the value ShowRewardUI computed in this scene, for example
        // 700 on day 3.
        coinsCount += dailyRewardAmount;
        PlayerPrefs.SetInt(SharedPreferences.coinsCount, coinsCount);
    }


    /// <summary>
    /// Opens the menu (game start) screen.
    /// <para>This co-routine is responsible to open GameStart screen after
    /// specific delay. Increase the delay time to slow down the opening of
    /// screens...</para>
    /// </summary>
    /// <returns></returns>
    IEnumerator openMenu()
    {

        // The 0.15-second delay gives the click sound a moment to play before the scene is
        // replaced.
        yield return new WaitForSeconds(0.15f);

        Application.LoadLevel("GameStartLayer");
    }


    /// <summary>
    /// Plays default button click sound of Map screen...
    /// <para>This fucntion checks effects volumn > 0 and plays the default
    /// button click sound witht the help of one-shot sound mode.</para>
    /// </summary>
    private void playButtonSound()
    {

        // An unset volume defaults to 1. At 0 the clip is not played at all. Otherwise the saved
        // volume is passed to PlayOneShot as its volume scale.
        if (PlayerPrefs.GetFloat(SharedPreferences.effectsVolumn, 1) != 0)
        {
            audS.PlayOneShot(buttonClicked,
                PlayerPrefs.GetFloat(SharedPreferences.effectsVolumn, 1));
        }
    }


    /// <summary>
    /// Plays unlock button click sound of Map screen...
    /// <para>This fucntion checks effects volumn > 0 and plays the unlock
    /// button click sound with the help of one-shot sound mode.</para>
    /// </summary>
    private void buyUnlockButtonSound()
    {

        if (PlayerPrefs.GetFloat(SharedPreferences.effectsVolumn, 1) != 0)
        {
            audS.PlayOneShot(UnlockSound,
                PlayerPrefs.GetFloat(SharedPreferences.effectsVolumn, 1));
        }
    }
}
