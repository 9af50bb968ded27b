/*
 * Runs the kitchen upgrade popup and its special-upgrades popup. It reads each row's unlock level
 * for the selected restaurant from PlayerPrefs, shows the levels as row sprites, prices the next
 * level of the selected row, and on purchase deducts coins and diamonds and writes the raised
 * level back. Start caches UI objects by name and child index under the Canvas, then calls
 * PopulateUI, which reads the levels and ends in SelectedRow. SelectedRow sets the two cost fields
 * that UpgradeButton charges, so the price paid is always the one computed for the last selected
 * row. The close and back handlers switch popups, choosing which one to reopen from PlayerPrefs
 * flags and from whether LevelsController reports the level-selection scene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Works in two kinds of scene. In the level-selection scene only the start-level popup is looked
/// up; in other scenes the end-game and win popups, the game controller and the pause manager are
/// used instead.
/// </summary>
public class KitchenUpgradeController : MonoBehaviour {

    private GameObject kitchenUpgradePopup;
    private GameObject specialUpgradesPopup;
    private GameObject endGamePopup;
    private GameObject gameWinPopup;
    /// <summary>
    /// Unlike the other popups, which Start finds by name, this one is assigned in the inspector.
    /// </summary>
    public GameObject buyCoinsPopup;
    private GameObject startLevelPopup;
    private GameObject kitchenUpgradePopupBackground;
    private GameObject scrollContent;
    private GameObject descriptionContent;
    private GameObject upgradeButton;
    private GameObject upgradeImage;
    private Text upgradeCoinsCost;
    private Text upgradeDiamondsCost;
    /// <summary>
    /// Holds six row objects; index i holds row i+1 as numbered by SelectedRow and UpgradeButton,
    /// and sprite prefix i.
    /// </summary>
    private GameObject[] rowData;
    private GameObject gameController;
    private GameObject pauseGameManager;
    /// <summary>
    /// Filled lazily by LoadSpecialUpgradesPopupImages; each sprite is loaded only when its field
    /// is first found.
    /// </summary>
    private GameObject mainImage, entreeImage, sideOrderImage, drinksImage;

    /// <summary>
    /// The row caps come from these counts: rows 1-4 stop at numberOfMainIngredients-1 = 3, row 5
    /// at numberOfSideOrder+2 = 3, and row 6 at numberOfDrinks = 3.
    /// </summary>
    private int numberOfMainIngredients = 4;
    private int numberOfSideOrder = 1;
    private int numberOfDrinks = 3;

    /// <summary>
    /// Current levels read by PopulateUI, each defaulting to 1 when no key is stored; they choose
    /// the sprite suffixes and the price tier.
    /// </summary>
    private int totalMainDishServingsUnlocked;
    private int totalEntreeDishServingsUnlocked;
    private int totalMainDishCookingUnlocked;
    private int totalEntreeDishCookingUnlocked;
    private int totalSideOrderCookingUnlocked;
    /// <summary>
    /// Derived from three drink flags rather than stored as a number; its range is 1 to 3.
    /// </summary>
    private int totalDrinkOrderCookingUnlocked;

    private int totalUpgradeRows = 6;

    /// <summary>
    /// Base prices: the level 1 to 2 step costs coins only, and the level 2 to 3 step costs coins
    /// plus diamonds.
    /// </summary>
    private int coinsCost = 1000;
    private int diamondsCost = 5;
    /// <summary>
    /// Price of the next level of the selected row, written by SelectedRow and charged by
    /// UpgradeButton. When a row sits at level 3 or above, SelectedRow leaves these unchanged from
    /// the earlier selection.
    /// </summary>
    private int currentItemCoinsCost;
    private int currentItemDiamondsCost;

    /// <summary>
    /// Row id from 1 to 6; any other value falls to the default cases, which change nothing.
    /// </summary>
    private int selectedRowID;

    public AudioClip buttonClicked;
    public AudioClip buyClicked;
    private AudioSource AudioS1;

    void Awake()
    {
        // Awake runs before Start. gameController is used only outside the level-selection scene,
        // by UpgradeButton.
        gameController = GameObject.FindGameObjectWithTag("GameController");
        pauseGameManager = GameObject.Find("PauseManager");
    }

    // Use this for initialization
    void Start () {
        selectedRowID = 1;
        AudioS1 = GetComponent<AudioSource>();

        // Popups are found by child name under the object named "Canvas", so renaming them in the
        // hierarchy gives a null reference here.
        kitchenUpgradePopup = GameObject.Find("Canvas").transform.FindChild("UpgradeKitchenPopup").gameObject;
        specialUpgradesPopup = GameObject.Find("Canvas").transform.FindChild("SpecialUpgradesPopup").gameObject;

        // Only the popups of the current scene kind are looked up; the others stay null and are
        // touched only in the branches for that scene.
        if(LevelsController.isLevelSelectionScene)
        {
            startLevelPopup = GameObject.Find("Canvas").transform.FindChild("SelectLevel-Popup").gameObject;
        }
        else
        {
            endGamePopup = GameObject.Find("Canvas").transform.FindChild("EndGamePopup").gameObject;
            gameWinPopup = GameObject.Find("Canvas").transform.FindChild("GameWinPopUp").gameObject;
        }

        kitchenUpgradePopupBackground = GameObject.Find("Canvas").transform.FindChild("UpgradeKitchenPopup").transform.FindChild("Background").gameObject;
        scrollContent = kitchenUpgradePopupBackground.transform.FindChild("Upgrade-ScrollRect").transform.FindChild("Content").gameObject;
        descriptionContent = kitchenUpgradePopupBackground.transform.FindChild("UpgradeDescription-Background").gameObject;
        // Relies on a fixed child order under the description background: 0 coins text, 1 diamonds
        // text, 2 preview image, 3 upgrade button.
        upgradeButton = descriptionContent.transform.GetChild(3).gameObject;
        upgradeImage = descriptionContent.transform.GetChild(2).gameObject;
        upgradeCoinsCost = descriptionContent.transform.GetChild(0).gameObject.GetComponent<Text>();
        upgradeDiamondsCost = descriptionContent.transform.GetChild(1).gameObject.GetComponent<Text>();

        // The rows are the first six children of the scroll content, in hierarchy order.
        rowData = new GameObject[totalUpgradeRows];

        for(int i = 0; i < totalUpgradeRows; i++)
        {
            rowData[i] = scrollContent.transform.GetChild(i).gameObject;
        }

        // Costs stay zero until SelectedRow runs inside PopulateUI below.
        currentItemCoinsCost = 0;
        currentItemDiamondsCost = 0;

        // Must run after rowData and the description fields are filled, because it writes to all
        // of them.
        PopulateUI();
    }

    // Update is called once per frame
    void Update () {
    }

    void OnEnable()
    {
    }

    void PopulateUI()
    {
        Debug.Log("Kitchen Upgrade Controller PopulateUI()");

        // Keys come from SharedPreferences tables indexed by restaurant and slot. The default of 1
        // puts every row of a new restaurant at level 1.
        totalMainDishServingsUnlocked = PlayerPrefs.GetInt(SharedPreferences.mainIngredientsMaxCounts[MapController.selectedRestaurant,0],1);
        totalEntreeDishServingsUnlocked = PlayerPrefs.GetInt(SharedPreferences.mainIngredientsMaxCounts[MapController.selectedRestaurant,1],1);
        totalMainDishCookingUnlocked = PlayerPrefs.GetInt(SharedPreferences.mainIngredientsMaxCounts[MapController.selectedRestaurant,2],1);
        totalEntreeDishCookingUnlocked = PlayerPrefs.GetInt(SharedPreferences.mainIngredientsMaxCounts[MapController.selectedRestaurant,3],1);
        totalSideOrderCookingUnlocked = PlayerPrefs.GetInt(SharedPreferences.sideOrderMaxCounts[MapController.selectedRestaurant,0],1);

        // The three drink flags default differently: slot 0 to 1, slots 1 and 2 to 0.
        int isDrinkAvailable = PlayerPrefs.GetInt(SharedPreferences.drinksMaxCounts[MapController.selectedRestaurant,0],1);
        int isDrink1Available = PlayerPrefs.GetInt(SharedPreferences.drinksMaxCounts[MapController.selectedRestaurant,1],0);
        int isDrink2Available = PlayerPrefs.GetInt(SharedPreferences.drinksMaxCounts[MapController.selectedRestaurant,2],0);

        // Example: slot 1 = 1 and slot 2 = 0 gives 3 - 1 = 2; both at 0 gives 1; slot 2 set gives
        // 3 whatever slot 1 holds.
        totalDrinkOrderCookingUnlocked = 0;
        if(isDrink2Available > 0)
        {
            totalDrinkOrderCookingUnlocked = numberOfDrinks;
        }
        else if(isDrink1Available > 0)
        {
            totalDrinkOrderCookingUnlocked = numberOfDrinks - 1;
        }
        else
        {
            totalDrinkOrderCookingUnlocked = numberOfDrinks - 2;
        }
        
            // Example path: restaurant 2 with main servings at level 1 loads
            // "GUI/Restaurant-2/0_1". Resources.Load returns null when no such sprite exists,
            // which leaves the row image blank.
            rowData[0].GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Restaurant-"+MapController.selectedRestaurant+"/0_"+totalMainDishServingsUnlocked);
            rowData[1].GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Restaurant-"+MapController.selectedRestaurant+"/1_"+totalEntreeDishServingsUnlocked);
            rowData[2].GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Restaurant-"+MapController.selectedRestaurant+"/2_"+totalMainDishCookingUnlocked);
            rowData[3].GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Restaurant-"+MapController.selectedRestaurant+"/3_"+totalEntreeDishCookingUnlocked);
            rowData[4].GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Restaurant-"+MapController.selectedRestaurant+"/4_"+totalSideOrderCookingUnlocked);
            rowData[5].GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Restaurant-"+MapController.selectedRestaurant+"/5_"+totalDrinkOrderCookingUnlocked);

        // Re-applies the current selection, so after a purchase the description shows the next
        // price and preview of the same row.
        SelectedRow(selectedRowID);

		// The score refresh message goes to the pause manager only in game scenes.
		if(!LevelsController.isLevelSelectionScene)
		{
			pauseGameManager.SendMessage("UpdateUIScore");
		}
    }

	/// <summary>
	/// Called only from SpecialUpgradesButton in the level-selection scene. Images are children 2
	/// to 5 of Background with sprites "Special-Upgrades/1" to "/4"; later calls skip any image
	/// whose field is already set.
	/// </summary>
	void LoadSpecialUpgradesPopupImages()
	{
		if ( !mainImage || mainImage == null) 
		{
			mainImage = specialUpgradesPopup.transform.FindChild ("Background").transform.GetChild (2).gameObject;
			mainImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Restaurant-"+MapController.selectedRestaurant+"/Special-Upgrades/1");
		}

		if ( !entreeImage || entreeImage == null) 
		{
			entreeImage = specialUpgradesPopup.transform.FindChild ("Background").transform.GetChild (3).gameObject;
			entreeImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Restaurant-"+MapController.selectedRestaurant+"/Special-Upgrades/2");
		}

		if ( !sideOrderImage || sideOrderImage == null) 
		{
			sideOrderImage = specialUpgradesPopup.transform.FindChild ("Background").transform.GetChild (4).gameObject;
			sideOrderImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Restaurant-"+MapController.selectedRestaurant+"/Special-Upgrades/3");
		}

		if ( !drinksImage || drinksImage == null) 
		{
			drinksImage = specialUpgradesPopup.transform.FindChild ("Background").transform.GetChild (5).gameObject;
			drinksImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Restaurant-"+MapController.selectedRestaurant+"/Special-Upgrades/4");
		}
	}

    /// <summary>
    /// Stores rowNumber so that UpgradeButton knows which stored level to raise.
    /// </summary>
    public void SelectedRow(int rowNumber)
    {
        selectedRowID = rowNumber;
        Debug.Log("Kitchen Upgrade selectedRowID: "+selectedRowID);
		// Dashes stay in place where no price applies: the diamond text at level 1, and both texts
		// at level 3 or above.
		string coins = "C: ----";
		string diamond = "D: ----";

        switch(rowNumber)
        {
            // Trace: level 1 shows the button, prices 1000/0 and texts "C: 1000" and "D: ----";
            // level 2 prices 1000/5; level 3 hides the button and shows dashes.
            case 1:                
            if(totalMainDishServingsUnlocked >= numberOfMainIngredients-1)
            {
                upgradeButton.SetActive(false);
            }
            else
            {
                upgradeButton.SetActive(true);
            }
                
            if(totalMainDishServingsUnlocked == 1)
            {
                currentItemCoinsCost = coinsCost;
                currentItemDiamondsCost = 0;
                coins = "C: "+currentItemCoinsCost;
            }
            else if(totalMainDishServingsUnlocked == 2)
            {
                currentItemCoinsCost = coinsCost;
                currentItemDiamondsCost = diamondsCost;
                coins = "C: "+currentItemCoinsCost;
                diamond = "D: "+currentItemDiamondsCost;
            }

			upgradeCoinsCost.text = coins;
			upgradeDiamondsCost.text = diamond;
                
                // The preview sprite is "I_0_" plus the current level, for example
                // "GUI/Restaurant-0/I_0_2".
                upgradeImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Restaurant-"+MapController.selectedRestaurant+"/I_0_"+totalMainDishServingsUnlocked);
            break;
            // Same pattern for entree servings, stored in slot 1 of mainIngredientsMaxCounts.
            case 2:
            if(totalEntreeDishServingsUnlocked >= numberOfMainIngredients-1)
            {
                upgradeButton.SetActive(false);
            }
            else
            {
                upgradeButton.SetActive(true);
            }
                
            if(totalEntreeDishServingsUnlocked == 1)
            {
                currentItemCoinsCost = coinsCost;
                currentItemDiamondsCost = 0;
                coins = "C: "+currentItemCoinsCost;
            }
            else if(totalEntreeDishServingsUnlocked == 2)
            {
                currentItemCoinsCost = coinsCost;
                currentItemDiamondsCost = diamondsCost;
                coins = "C: "+currentItemCoinsCost;
                diamond = "D: "+currentItemDiamondsCost;
            }

			upgradeCoinsCost.text = coins;
			upgradeDiamondsCost.text = diamond;

            upgradeImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Restaurant-"+MapController.selectedRestaurant+"/I_1_"+totalEntreeDishServingsUnlocked);
            break;
            // Same pattern for main dish cooking, slot 2.
            case 3:
            if(totalMainDishCookingUnlocked >= numberOfMainIngredients-1)
            {
                upgradeButton.SetActive(false);
            }
            else
            {
                upgradeButton.SetActive(true);
            }
                
            if(totalMainDishCookingUnlocked == 1)
            {
                currentItemCoinsCost = coinsCost;
                currentItemDiamondsCost = 0;
                coins = "C: "+currentItemCoinsCost;
            }
            else if(totalMainDishCookingUnlocked == 2)
            {
                currentItemCoinsCost = coinsCost;
                currentItemDiamondsCost = diamondsCost;
                coins = "C: "+currentItemCoinsCost;
                diamond = "D: "+currentItemDiamondsCost;
            }

			upgradeCoinsCost.text = coins;
			upgradeDiamondsCost.text = diamond;

                upgradeImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Restaurant-"+MapController.selectedRestaurant+"/I_2_"+totalMainDishCookingUnlocked);
            break;
            // Same pattern for entree cooking, slot 3.
            case 4:
            if(totalEntreeDishCookingUnlocked >= numberOfMainIngredients-1)
            {
                upgradeButton.SetActive(false);
            }
            else
            {
                upgradeButton.SetActive(true);
            }
                
            if(totalEntreeDishCookingUnlocked == 1)
            {
                currentItemCoinsCost = coinsCost;
                currentItemDiamondsCost = 0;
                coins = "C: "+currentItemCoinsCost;
            }
            else if(totalEntreeDishCookingUnlocked == 2)
            {
                currentItemCoinsCost = coinsCost;
                currentItemDiamondsCost = diamondsCost;
                coins = "C: "+currentItemCoinsCost;
                diamond = "D: "+currentItemDiamondsCost;
            }

			upgradeCoinsCost.text = coins;
			upgradeDiamondsCost.text = diamond;

                upgradeImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Restaurant-"+MapController.selectedRestaurant+"/I_3_"+totalEntreeDishCookingUnlocked);
            break;
            // The side order cap is numberOfSideOrder+2, which equals the cap of 3 used by the
            // other rows.
            case 5:
            if(totalSideOrderCookingUnlocked >= numberOfSideOrder+2)
                {
                    upgradeButton.SetActive(false);
                }
            else
                {
                    upgradeButton.SetActive(true);
                }

                if(totalSideOrderCookingUnlocked == 1)
                {
                    currentItemCoinsCost = coinsCost;
                    currentItemDiamondsCost = 0;
                    coins = "C: "+currentItemCoinsCost;
                }
            else if(totalSideOrderCookingUnlocked == 2)
                {
                    currentItemCoinsCost = coinsCost;
                    currentItemDiamondsCost = diamondsCost;
                    coins = "C: "+currentItemCoinsCost;
                    diamond = "D: "+currentItemDiamondsCost;
                }

				upgradeCoinsCost.text = coins;
				upgradeDiamondsCost.text = diamond;

                upgradeImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Restaurant-"+MapController.selectedRestaurant+"/I_4_"+totalSideOrderCookingUnlocked);
            break;
            // Drinks compare directly with numberOfDrinks because the derived level already runs
            // from 1 to 3.
            case 6:
            if(totalDrinkOrderCookingUnlocked >= numberOfDrinks)
            {
                upgradeButton.SetActive(false);
            }
            else
            {
                upgradeButton.SetActive(true);
            }
                
            if(totalDrinkOrderCookingUnlocked == 1)
            {
                currentItemCoinsCost = coinsCost;
                currentItemDiamondsCost = 0;
                coins = "C: "+currentItemCoinsCost;
            }
            else if(totalDrinkOrderCookingUnlocked == 2)
            {
                currentItemCoinsCost = coinsCost;
                currentItemDiamondsCost = diamondsCost;
                coins = "C: "+currentItemCoinsCost;
                diamond = "D: "+currentItemDiamondsCost;
            }

			upgradeCoinsCost.text = coins;
			upgradeDiamondsCost.text = diamond;

                upgradeImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Restaurant-"+MapController.selectedRestaurant+"/I_5_"+totalDrinkOrderCookingUnlocked);
            break;
            default:
            break;
        }
    }

    // Add the next item
    public void UpgradeButton()
    {
		// All input is ignored while the "kitchenUGTut" string in PlayerPrefs equals "true".
		if (PlayerPrefs.GetString ("kitchenUGTut") != "true") {
			playButtonSound ();
			Debug.Log ("UpgradeButton() For Restaurant ID: " + MapController.selectedRestaurant + " RowID: " + selectedRowID);
			// Balances are read fresh from PlayerPrefs and default to 0.
			int totalCoinsCount = PlayerPrefs.GetInt (SharedPreferences.coinsCount, 0);
			int totalDiamondsCount = PlayerPrefs.GetInt (SharedPreferences.diamondsCount, 0);
			int referenceValue = 0;

			// Each case reads the current level, adds one and writes it back, then subtracts the
			// prices computed by the last SelectedRow.
			switch (selectedRowID) {
			case 1:                    
				// Example: 1200 coins and 3 diamonds against a level 2 price of 1000/5 fails on
				// diamonds, so nothing is written and the buy-coins popup opens.
				if (totalCoinsCount >= currentItemCoinsCost && totalDiamondsCount >= currentItemDiamondsCost) {
					// The default of 1 means the first purchase on a fresh restaurant stores 2.
					referenceValue = PlayerPrefs.GetInt (SharedPreferences.mainIngredientsMaxCounts[MapController.selectedRestaurant,0], 1);
					referenceValue++;
					PlayerPrefs.SetInt (SharedPreferences.mainIngredientsMaxCounts[MapController.selectedRestaurant,0], referenceValue);

					totalCoinsCount -= currentItemCoinsCost;
					totalDiamondsCount -= currentItemDiamondsCost;

					// Both balances are written back even when the diamond price is 0.
					PlayerPrefs.SetInt (SharedPreferences.coinsCount, totalCoinsCount);
					PlayerPrefs.SetInt (SharedPreferences.diamondsCount, totalDiamondsCount);
				} else {
					Debug.Log ("Not enough resources.");
					ShowBuyCoinsPopup();
				}
				break;
	        
			case 2:                    
				if (totalCoinsCount >= currentItemCoinsCost && totalDiamondsCount >= currentItemDiamondsCost) {
					referenceValue = PlayerPrefs.GetInt (SharedPreferences.mainIngredientsMaxCounts[MapController.selectedRestaurant,1], 1);
					referenceValue++;
					PlayerPrefs.SetInt (SharedPreferences.mainIngredientsMaxCounts[MapController.selectedRestaurant,1], referenceValue);

					totalCoinsCount -= currentItemCoinsCost;
					totalDiamondsCount -= currentItemDiamondsCost;

					PlayerPrefs.SetInt (SharedPreferences.coinsCount, totalCoinsCount);
					PlayerPrefs.SetInt (SharedPreferences.diamondsCount, totalDiamondsCount);
				} else {
					Debug.Log ("Not enough resources.");
					ShowBuyCoinsPopup();
				}
				break;
			case 3:                    
				if (totalCoinsCount >= currentItemCoinsCost && totalDiamondsCount >= currentItemDiamondsCost) {
					referenceValue = PlayerPrefs.GetInt (SharedPreferences.mainIngredientsMaxCounts[MapController.selectedRestaurant,2], 1);
					referenceValue++;
					PlayerPrefs.SetInt (SharedPreferences.mainIngredientsMaxCounts[MapController.selectedRestaurant,2], referenceValue);

					totalCoinsCount -= currentItemCoinsCost;
					totalDiamondsCount -= currentItemDiamondsCost;

					PlayerPrefs.SetInt (SharedPreferences.coinsCount, totalCoinsCount);
					PlayerPrefs.SetInt (SharedPreferences.diamondsCount, totalDiamondsCount);
				} else {
					Debug.Log ("Not enough resources.");
					ShowBuyCoinsPopup();
				}
				break;
			case 4:                    
				if (totalCoinsCount >= currentItemCoinsCost && totalDiamondsCount >= currentItemDiamondsCost) {
					referenceValue = PlayerPrefs.GetInt (SharedPreferences.mainIngredientsMaxCounts[MapController.selectedRestaurant,3], 1);
					referenceValue++;
					PlayerPrefs.SetInt (SharedPreferences.mainIngredientsMaxCounts[MapController.selectedRestaurant,3], referenceValue);

					totalCoinsCount -= currentItemCoinsCost;
					totalDiamondsCount -= currentItemDiamondsCost;

					PlayerPrefs.SetInt (SharedPreferences.coinsCount, totalCoinsCount);
					PlayerPrefs.SetInt (SharedPreferences.diamondsCount, totalDiamondsCount);
				} else {
					Debug.Log ("Not enough resources.");
					ShowBuyCoinsPopup();
				}
				break;
			case 5:                    
				if (totalCoinsCount >= currentItemCoinsCost && totalDiamondsCount >= currentItemDiamondsCost) {
					referenceValue = PlayerPrefs.GetInt (SharedPreferences.sideOrderMaxCounts[MapController.selectedRestaurant,0], 1);
					referenceValue++;
					PlayerPrefs.SetInt (SharedPreferences.sideOrderMaxCounts[MapController.selectedRestaurant,0], referenceValue);

					totalCoinsCount -= currentItemCoinsCost;
					totalDiamondsCount -= currentItemDiamondsCost;

					PlayerPrefs.SetInt (SharedPreferences.coinsCount, totalCoinsCount);
					PlayerPrefs.SetInt (SharedPreferences.diamondsCount, totalDiamondsCount);
				} else {
					Debug.Log ("Not enough resources.");
					ShowBuyCoinsPopup();
				}
				break;
			case 6:                    
				if (totalCoinsCount >= currentItemCoinsCost && totalDiamondsCount >= currentItemDiamondsCost) {
					// Drink purchases raise flags instead of a counter: slot 1 is set first, then
					// slot 2 once slot 1 is set. Slot 0 defaults to 1.
					int isDrink1Available = PlayerPrefs.GetInt (SharedPreferences.drinksMaxCounts[MapController.selectedRestaurant,0], 1);
					int isDrink2Available = PlayerPrefs.GetInt (SharedPreferences.drinksMaxCounts[MapController.selectedRestaurant,1], 0);
					int isDrink3Available = PlayerPrefs.GetInt (SharedPreferences.drinksMaxCounts[MapController.selectedRestaurant,2], 0);

					if (isDrink1Available >= 1 && isDrink2Available < 1) {
						referenceValue = PlayerPrefs.GetInt (SharedPreferences.drinksMaxCounts[MapController.selectedRestaurant,1], 0);
						referenceValue++;
						PlayerPrefs.SetInt (SharedPreferences.drinksMaxCounts[MapController.selectedRestaurant,1], referenceValue);
					} else if (isDrink2Available >= 1 && isDrink3Available < 1) {
						referenceValue = PlayerPrefs.GetInt (SharedPreferences.drinksMaxCounts[MapController.selectedRestaurant,2], 0);
						referenceValue++;
						PlayerPrefs.SetInt (SharedPreferences.drinksMaxCounts[MapController.selectedRestaurant,2], referenceValue);
					} 

					totalCoinsCount -= currentItemCoinsCost;
					totalDiamondsCount -= currentItemDiamondsCost;

					PlayerPrefs.SetInt (SharedPreferences.coinsCount, totalCoinsCount);
					PlayerPrefs.SetInt (SharedPreferences.diamondsCount, totalDiamondsCount);
				} else {
					Debug.Log ("Not enough resources.");
					ShowBuyCoinsPopup();
				}
				break;
			default:
				break;
			}

			// Runs after every attempt, including failed ones, so levels are re-read and the same
			// row is selected again.
			PopulateUI ();
			if(!LevelsController.isLevelSelectionScene)
			{
				// In game scenes the main game controller is told through CheckKitchenUpgrades
				// after each attempt.
				gameController.GetComponent<MainGameController>().CheckKitchenUpgrades();
			}
		}
    }

    public void CrossButton()
    {
		// Uses the same tutorial gate as UpgradeButton.
		if (PlayerPrefs.GetString ("kitchenUGTut") != "true") {
			playButtonSound ();
			Debug.Log ("CrossButton()");
			kitchenUpgradePopup.SetActive (false);
			if (!LevelsController.isLevelSelectionScene) {
				// An "UpgradeClicked" value of 0 reopens the end-game popup and 1 reopens the win
				// popup. GetInt without a default returns 0, so a missing key also leads back to
				// the end-game popup.
				if (PlayerPrefs.GetInt ("UpgradeClicked") == 0) {
					endGamePopup.SetActive (true);
				} else if (PlayerPrefs.GetInt ("UpgradeClicked") == 1) {
					gameWinPopup.SetActive (true);
				}
			} else
			{
				// In the level-selection scene the start-level popup reopens only when upgradeFrom
				// is 1; otherwise no popup is shown after closing.
				if(PlayerPrefs.GetInt(SharedPreferences.upgradeFrom, 0) == 1)
				{
					startLevelPopup.SetActive(true);
				}
			}
		}
    }

    public void SpecialUpgradesButton()
    {
		if (PlayerPrefs.GetString ("kitchenUGTut") != "true") {
			playButtonSound ();
			Debug.Log ("SpecialUpgradesButton()");
			kitchenUpgradePopup.SetActive (false);
			specialUpgradesPopup.SetActive (true);
			// The special-upgrade images are loaded only in the level-selection scene.
			if (LevelsController.isLevelSelectionScene) {
				LoadSpecialUpgradesPopupImages ();
			}
		}
    }

    /// <summary>
    /// Has no tutorial gate. In the level-selection scene it always reopens the start-level popup,
    /// unlike CrossButton, which checks upgradeFrom.
    /// </summary>
    public void SpecialUpgradesCrossButton()
    {
        playButtonSound();
        Debug.Log("SpecialUpgradesCrossButton()");
        specialUpgradesPopup.SetActive(false);
        if(!LevelsController.isLevelSelectionScene)
        {
            if (PlayerPrefs.GetInt("UpgradeClicked") == 0)
            {
                endGamePopup.SetActive(true);
            }
            else if (PlayerPrefs.GetInt("UpgradeClicked") == 1)
            {
                gameWinPopup.SetActive(true);
            }
        }
        else
        {
            startLevelPopup.SetActive(true);
        }
    }

    public void SpecialUpgradesBackButton()
    {
        playButtonSound();
        Debug.Log("SpecialUpgradesBackButton()");
        specialUpgradesPopup.SetActive(false);
        // Returns to the kitchen popup without running PopulateUI, so it still shows the values
        // from the last refresh.
        kitchenUpgradePopup.SetActive(true);
    }

    public void SpecialUpgradesItemPurchased(int itemID)
    {
        buyUnlockButtonSound();
        // itemID is 1-based: item 1 maps to index 0 in both the XP table and the specialUpgrades
        // column.
        int referenceItemID = itemID-1;
        Debug.Log("SpecialUpgradesItemPurchased()");

		// The XP table is indexed by referenceItemID, not by the selected restaurant.
		int managerLevel = PlayerPrefs.GetInt(SharedPreferences.individualRestaurantsXp[referenceItemID], 0);
		int totalCoins = PlayerPrefs.GetInt(SharedPreferences.coinsCount, 0);

		// The upgrade is marked unlocked, for 3000 coins, only when the stored XP value is at least
		// 150 and coins are at least 3000. Otherwise nothing is written.
		if(managerLevel >= 150 && totalCoins >= 3000)
		{
			// Example: 150 XP and 3500 coins stores flag 1 and leaves 500 coins.
			PlayerPrefs.SetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant,referenceItemID], 1);
			PlayerPrefs.SetInt(SharedPreferences.coinsCount, totalCoins - 3000);
		}
    }

    /// <summary>
    /// Hides the kitchen popup so that only the buy-coins popup shows; CloseCoinsPopup reverses
    /// both steps.
    /// </summary>
    private void ShowBuyCoinsPopup()
    {
        playButtonSound();
        kitchenUpgradePopup.SetActive(false);
        buyCoinsPopup.SetActive(true);
    }

    public void CloseCoinsPopup()
    {
        playButtonSound();
        buyCoinsPopup.SetActive(false);
        kitchenUpgradePopup.SetActive(true);
    }

    public void StoreCoinsPopup()
    {
        // The flag is written to PlayerPrefs before the scene change, so it is still stored when
        // GameStartLayer loads by name.
        PlayerPrefs.SetString("ShowStore", "YES");
        Application.LoadLevel("GameStartLayer");
    }

    private void playButtonSound()
    {
        // Effects volume comes from PlayerPrefs with a default of 1. Exactly 0 skips playback; any
        // other value is passed to PlayOneShot as the volume scale.
        if(PlayerPrefs.GetFloat(SharedPreferences.effectsVolumn, 1f) != 0)
        {
            AudioS1.PlayOneShot(buttonClicked, PlayerPrefs.GetFloat(SharedPreferences.effectsVolumn, 1f));
        }
    }
    
    /// <summary>
    /// Same volume rule with the buy clip; only SpecialUpgradesItemPurchased uses it.
    /// </summary>
    private void buyUnlockButtonSound()
    {
        if(PlayerPrefs.GetFloat(SharedPreferences.effectsVolumn, 1f) != 0)
        {
            AudioS1.PlayOneShot(buyClicked, PlayerPrefs.GetFloat(SharedPreferences.effectsVolumn, 1f));
        }
    }
}
