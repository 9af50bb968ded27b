/*
 * Times the cooking of the dish held as this object's first child and marks it cooked, then
 * burned. Enabling the component (PlateHandler_1 does this when the plate is dropped on a free
 * oven) disables the plate's drag handler, resets state and starts a one-second counter. Update
 * compares that counter with cookingTime and with cookingTime plus burningTime. On reaching
 * cooked, it swaps the child for a cooked prefab and re-enables PlateHandler_1 so the plate can be
 * served or binned. Callers must call StopRunTimerCoRoutine before disabling the component,
 * because disabling a MonoBehaviour does not stop its coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IngredientsCookHandler_1 : MonoBehaviour
{
    /// <summary>
    /// Seconds until the dish counts as cooked. Start may shorten it once per component lifetime,
    /// and OnEnable does not reset it, so later oven visits keep the shortened value.
    /// </summary>
    public float cookingTime = 13;//seconds
    /// <summary>
    /// Extra seconds past cookingTime before the dish burns. With the defaults, the dish burns once
    /// the counter reaches 13 + 5 = 18.
    /// </summary>
    public float burningTime = 5; //seconds


    public bool isDishBurned; //true if the dish is burnt

    /// <summary>
    /// Whole seconds since the last enable. RunTimer advances it, and OnEnable and
    /// StopRunTimerCoRoutine zero it.
    /// </summary>
    private float currentTimer; //timer value to track the cooking animation

    /// <summary>
    /// Guards the cooked branch of Update so the dish swap and the tutorial step happen once per
    /// enable.
    /// </summary>
    private bool isDishCooked;
    private bool isStartExecuted;
    private GameObject tutorialManager;
    private CookingWareHandler_1 cw;
    /// <summary>
    /// Handle of the most recent RunTimer coroutine. Each run replaces it with its successor, so
    /// StopRunTimerCoRoutine can stop the one still live.
    /// </summary>
    private Coroutine timerRoutine;
    void Start()
    {
        cw = new CookingWareHandler_1();
        GameObject dish = transform.GetChild(0).gameObject;
        string ingredientID = dish.name;
        // The ingredient ID is the child's name. An "M" dish checks upgrade column 0 and an "A"
        // dish checks column 1 of the selected restaurant's row. Either match cuts cooking time by
        // 30%, e.g. 13 s becomes 9.1 s. Start runs once, so the cut is not reapplied on later
        // enables.
        if (ingredientID.Contains("M") && PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant, 0]) == 1) {//oven windows
            cookingTime *= 0.7f; //30% less cooking time
        } else if (ingredientID.Contains("A") && PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant, 1]) == 1) {//nanobots
            cookingTime *= 0.7f; //30% less cooking time
        }
        currentTimer = 0;
        isDishCooked = false;
        isDishBurned = false;
        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");
    }
    /// <summary>
    /// Runs each time PlateHandler_1 enables this component. Disabling the plate handler here keeps
    /// the plate from being dragged while it cooks, until Update re-enables it.
    /// </summary>
    private void OnEnable(){
        
        //disable the plate handler when we start the cooking process from the start of the oven

        GetComponent<PlateHandler_1>().enabled=false;

        currentTimer=0;
        isDishCooked=false;
        isDishBurned=false;

        timerRoutine = StartCoroutine(RunTimer()); //start the timer that indicates the progress of cooking
        Debug.Log("plate handler disabled");
		// A name prefix of "1" or "2" with a suffix from "1" to "3" picks one of six preference
		// flags, which marks that dish as in the oven. Update sets the same flag to "false" when
		// the dish is cooked. Names outside that pattern set no flag.
		if (gameObject.name.StartsWith ("1") && gameObject.name.EndsWith ("1")) {
			PlayerPrefs.SetString ("MD1S", "true");
		} else if (gameObject.name.StartsWith ("1") && gameObject.name.EndsWith ("2")) {
			PlayerPrefs.SetString ("MD2S", "true");
		} else if (gameObject.name.StartsWith ("1") && gameObject.name.EndsWith ("3")) {
			PlayerPrefs.SetString ("MD3S", "true");
		} else if (gameObject.name.StartsWith ("2") && gameObject.name.EndsWith ("1")) {
			PlayerPrefs.SetString ("A1S", "true");
		} else if (gameObject.name.StartsWith ("2") && gameObject.name.EndsWith ("2")) {
			PlayerPrefs.SetString ("A2S", "true");
		} else if (gameObject.name.StartsWith ("2") && gameObject.name.EndsWith ("3")) {
			PlayerPrefs.SetString ("A3S", "true");
		}
    }

    /// <summary>
    /// Counts in whole seconds. After each one-second wait it adds one and starts a fresh copy of
    /// itself instead of looping, storing the new handle. The chain runs until it is stopped or the
    /// object is deactivated.
    /// </summary>
    IEnumerator RunTimer()
    {
        yield return new WaitForSeconds(1);
        currentTimer++;
        timerRoutine = StartCoroutine(RunTimer());

    }

    void Update()
    {
        // Burning is tested first but has the later threshold, so in normal play the cooked branch
        // has already run. Burning is skipped while a tutorial is active and while the plate is
        // being dragged or is out of the oven.
        if (!tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive && currentTimer >= cookingTime + burningTime && !isDishBurned && !GetComponent<PlateHandler_1>().plateDragged && !GetComponent<PlateHandler_1>().isMealOutOfOven) {  //if the dish is left inside the oven for more than the cookingTime plus the burningTime, and also it should not be burned already, then BURN THE DISH
            Debug.Log("dish burned");
            isDishBurned = true;
            GetComponent<Renderer>().material.color = new Color(0.1f, 0.1f, 0.1f, 1);
            transform.GetChild(0).GetComponent<Renderer>().material.color = new Color(0.1f, 0.1f, 0.1f, 1);
        } else if (currentTimer >= cookingTime && !isDishCooked) {  //if the dish is left inside the oven for more than the cookingTime, then COOK THE DISH
            Debug.Log("dish cooked");
            if (gameObject.name.StartsWith("1") && gameObject.name.EndsWith("1")) {
                PlayerPrefs.SetString("MD1S", "false");
            } else if (gameObject.name.StartsWith("1") && gameObject.name.EndsWith("2")) {
                PlayerPrefs.SetString("MD2S", "false");
            } else if (gameObject.name.StartsWith("1") && gameObject.name.EndsWith("3")) {
                PlayerPrefs.SetString("MD3S", "false");
            } else if (gameObject.name.StartsWith("2") && gameObject.name.EndsWith("1")) {
                PlayerPrefs.SetString("A1S", "false");
            } else if (gameObject.name.StartsWith("2") && gameObject.name.EndsWith("2")) {
                PlayerPrefs.SetString("A2S", "false");
            } else if (gameObject.name.StartsWith("2") && gameObject.name.EndsWith("3")) {
                PlayerPrefs.SetString("A3S", "false");
            }
            isDishCooked = true;

            //we can finally activate the serving of the ingredientDish now
            GetComponent<PlateHandler_1>().enabled = true;
            // Marking the meal cooked steers PlateHandler_1's next drop toward the delivery and
            // return paths instead of oven placement.
            GetComponent<PlateHandler_1>().isMealCooked = true;
            GetComponent<Renderer>().material.color = new Color(0.32f, 0.32f, 0.32f, 1);
            GameObject dish = transform.GetChild(0).gameObject;
            string ingredientID = dish.name;
            Vector3 currentDishPosition = dish.transform.position;
            // The raw child is replaced by a cooked prefab from the selected restaurant's folder:
            // "M" dishes load 3_C and every other ID loads 4_C. The new object keeps the old name
            // and position, so later ID checks on the name still work.
            Destroy(dish);

            GameObject newDish;
            if (ingredientID.Contains("M")) newDish = Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Ingredients/3_C"), new Vector3(0, 0, 0), Quaternion.Euler(90, 180, 0)) as GameObject;
            else newDish = Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Ingredients/4_C"), new Vector3(0, 0, 0), Quaternion.Euler(90, 180, 0)) as GameObject;
            newDish.name = ingredientID;
            newDish.transform.parent = transform;
            newDish.transform.position = currentDishPosition;

            //tutorial step propagation
            if (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel) {
                // On level 0 or the level in GameData.unlockMainDishDressing1AtLevel, an active
                // tutorial moves five steps ahead when cooking finishes and runs that step, e.g.
                // step 4 becomes 9.
                if (tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive) {
                    int tutIndex = tutorialManager.GetComponent<TutorialControllerBake>().stepID;
                    tutIndex += 5;
                    tutorialManager.GetComponent<TutorialControllerBake>().stepID = tutIndex;
                    tutorialManager.GetComponent<TutorialControllerBake>().RunBasicTutorialWithStepID(tutIndex);

                }
            }
        }
    }

    /// <summary>
    /// Stops the live timer chain and zeroes the count. PlateHandler_1 calls this before disabling
    /// the component, since disabling alone leaves the coroutine running.
    /// </summary>
    public void StopRunTimerCoRoutine(){
        if (timerRoutine != null) {
            StopCoroutine(timerRoutine);
            timerRoutine = null;
        }
        currentTimer=0;
    }

    private void BurntDish()
    {
    }
}
