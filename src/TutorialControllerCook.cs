/*
 * Runs a step-by-step cooking tutorial. While it runs, every script on the listed touchable
 * objects is switched off, and each step turns back on one scene object, moves the arrow 2 units
 * above it and loads a description sprite chosen by restaurant and step number. The current step
 * lives in stepID: the step runners read it, and PropogateToNextStep turns the current step's
 * object off again and increments it. FinishTutorialSteps starts a chain of delayed coroutines
 * that slows time to 0.1, points the arrow at the trash bin and then at the plate. The chain ends
 * in TutorialFinished, which unlocks the objects, saves completion in PlayerPrefs, restores time
 * and lets the game controller create customers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class TutorialControllerCook : MonoBehaviour
{
    /// <summary>
    /// Only written by this class: it becomes true when a tutorial starts and false in Start and
    /// TutorialFinished.
    /// </summary>
    public bool isTutorialActive;
    public enum TutorialType { Tut_Basic, Tut_Dressing, Tut_SideOrder, Tut_Default };
    /// <summary>
    /// The step number passed to the step runners. With its default 0, the basic runner takes its
    /// default branch and loads description 0, so it must hold the first step before
    /// ShowTutorialWithID is called.
    /// </summary>
    public int stepID;
	public GameObject tutorialArrow;
	public TutorialType tutorialType;
	/// <summary>
	/// Every MonoBehaviour on these objects is disabled while a tutorial runs and enabled again in
	/// TutorialFinished.
	/// </summary>
	public GameObject[] allTouchableObjects;

	/// <summary>
	/// Set to 0, 1 or 2 for Basic, Dressing or SideOrder. It is the second index into
	/// SharedPreferences.tutorialCompleted when completion is saved, and stays -1 until a tutorial
	/// type sets it.
	/// </summary>
	private int tutorialTypeID;
    /// <summary>
    /// Holds the scale captured by PauseTime. Until PauseTime runs it is 0, so an earlier
    /// UnPauseTime would freeze time.
    /// </summary>
    private float savedTimeScale;
    /// <summary>
    /// Each step's object is cached so PropogateToNextStep can disable the same object when the
    /// step ends; each stays null until its step has run.
    /// </summary>
    private GameObject mainIngredientPart1;
    private GameObject mainIngredientPart2;
    private GameObject mainIngredientPart2Movement;
    private GameObject mainIngredientDressing;
    private GameObject entreeIngPart1;
    private GameObject entreeIngPart2;
    private GameObject entreeIngPart2Movement;
    private GameObject entreeIngDressing;
    private GameObject sideOrder;
    private GameObject gameController;

	private void Awake ()
	{
        // Time.timeScale is global and keeps its value across scene loads, so a slowed or frozen
        // scale left from earlier play is reset here.
        Time.timeScale = 1;
        // Cached for the AllowCustomerCreation message sent when the tutorial finishes.
        gameController = GameObject.FindGameObjectWithTag("GameController");
    }

	private void Start ()
	{
		// Overrides any inspector values, so no tutorial counts as running until
		// ShowTutorialWithID is called.
		isTutorialActive = false;
        tutorialType = TutorialType.Tut_Default;
        tutorialTypeID = -1;
    }

    private void Update()
    {
        
    }

    public void PauseTime()
    {
        // Calling this twice in a row saves 0 on the second call, and UnPauseTime then keeps time
        // frozen.
        savedTimeScale = Time.timeScale;
        Time.timeScale = 0;
    }

    public void UnPauseTime()
    {
        Time.timeScale = savedTimeScale;
    }

    private void PauseTimeForFinishingSteps()
    {
        // Slows time instead of stopping it, because the finishing coroutines wait with
        // WaitForSeconds, which uses scaled time and would never resume at 0. At 0.1, a 0.5 s wait
        // takes about 5 real seconds.
        Time.timeScale = 0.1f;
    }

    private void UnPauseTimeForFinishingSteps()
    {
        // Always restores 1, not savedTimeScale.
        Time.timeScale = 1;
    }

    public void ShowTutorialWithID(TutorialType type)
	{
		isTutorialActive = true;
		tutorialArrow.SetActive (true);
		tutorialType = type;
        // Passing true locks input by disabling the scripts; the step runner then re-enables only
        // the current step's object.
        DisableAllTouchableObjects(true);

        // Dressing uses the same step runner as Basic. The type only changes the saved ID and
        // which description the finishing steps show.
        switch (tutorialType)
		{
		case TutorialType.Tut_Basic:
                {
                    tutorialTypeID = 0;
                    RunBasicTutorialWithStepID(stepID);
                    break;
		}
		case TutorialType.Tut_Dressing:
                {
                    tutorialTypeID = 1;
                    RunBasicTutorialWithStepID(stepID);
                    break;
		}
		case TutorialType.Tut_SideOrder:
                {
                    tutorialTypeID = 2;
                    RunSideOrderTutorialWithStepID(stepID);
                    break;
		}
		case TutorialType.Tut_Default:
			break;
		}
	}

    private void DisableAllTouchableObjects(bool value)
    {
        // The flag is inverted: true disables every script and false enables them.
        bool stateValue = !value;
        for (int i = 0; i < allTouchableObjects.Length; i++)
        {
            MonoBehaviour[] components = allTouchableObjects[i].GetComponents<MonoBehaviour>();
            for (int j = 0; j < components.Length; j++)
            {
                components[j].enabled = stateValue;
            }
        }
    }

    public void RunBasicTutorialWithStepID(int id)
    {
        int stepId = id;
        // The arrow's own position is the fallback, so an unmatched step leaves the arrow where it
        // is.
        Vector3 position = tutorialArrow.transform.position;
        string descriptionImagePath = string.Empty;

        // Steps 1–3 and 6–10 each unlock one object. Steps 4 and 5 belong to the finishing
        // sequence (descriptions 4_1/4_2 and 5), so here they fall to the default branch.
        switch (stepId)
        {
            case 1:
                {
                    // GameObject.Find returns null for a missing or inactive object, so this
                    // object must exist and be active, or the next line throws.
                    mainIngredientPart1 = GameObject.Find("IngredientsHolder/Ingredient-01");
                    MonoBehaviour[] components = mainIngredientPart1.GetComponents<MonoBehaviour>();
                    for (int i = 0; i < components.Length; i++)
                    {
                        components[i].enabled = true;
                    }
                    // The arrow goes 2 units above the target and keeps its own z. For example, an
                    // ingredient at (3, -1, 0) with the arrow at z -5 gives (3, 1, -5).
                    position = new Vector3(mainIngredientPart1.transform.position.x, mainIngredientPart1.transform.position.y + 2, tutorialArrow.transform.position.z);
                    break;
                }
            case 2:
                {
                    mainIngredientPart2 = GameObject.Find("IngredientsHolder/Ingredient-03");
                    MonoBehaviour[] components = mainIngredientPart2.GetComponents<MonoBehaviour>();
                    for (int i = 0; i < components.Length; i++)
                    {
                        components[i].enabled = true;
                    }
                    position = new Vector3(mainIngredientPart2.transform.position.x, mainIngredientPart2.transform.position.y + 2, tutorialArrow.transform.position.z);
                    break;
                }
            case 3:
                {
                    // Targets the first child of the kitchenware object, so that object must have
                    // at least one child when this step runs.
                    mainIngredientPart2Movement = GameObject.Find("KitchenWare/3_1").transform.GetChild(0).gameObject;
                    MonoBehaviour[] components = mainIngredientPart2Movement.GetComponents<MonoBehaviour>();
                    for (int i = 0; i < components.Length; i++)
                    {
                        components[i].enabled = true;
                    }
                    position = new Vector3(mainIngredientPart2Movement.transform.position.x, mainIngredientPart2Movement.transform.position.y + 2, tutorialArrow.transform.position.z);
                    break;
                }
            case 6:
                {
                    mainIngredientDressing = GameObject.Find("DressingsHolder/Dressing1").gameObject;
                    MonoBehaviour[] components = mainIngredientDressing.GetComponents<MonoBehaviour>();
                    for (int i = 0; i < components.Length; i++)
                    {
                        components[i].enabled = true;
                    }
                    position = new Vector3(mainIngredientDressing.transform.position.x, mainIngredientDressing.transform.position.y + 2, tutorialArrow.transform.position.z);
                    break;
                }
            case 7:
                {
                    entreeIngPart1 = GameObject.Find("IngredientsHolder/Ingredient-02");
                    MonoBehaviour[] components = entreeIngPart1.GetComponents<MonoBehaviour>();
                    for (int i = 0; i < components.Length; i++)
                    {
                        components[i].enabled = true;
                    }
                    position = new Vector3(entreeIngPart1.transform.position.x, entreeIngPart1.transform.position.y + 2, tutorialArrow.transform.position.z);
                    break;
                }
            case 8:
                {
                    entreeIngPart2 = GameObject.Find("IngredientsHolder/Ingredient-04");
                    MonoBehaviour[] components = entreeIngPart2.GetComponents<MonoBehaviour>();
                    for (int i = 0; i < components.Length; i++)
                    {
                        components[i].enabled = true;
                    }
                    position = new Vector3(entreeIngPart2.transform.position.x, entreeIngPart2.transform.position.y + 2, tutorialArrow.transform.position.z);
                    break;
                }
            case 9:
                {
                    entreeIngPart2Movement = GameObject.Find("KitchenWare/4_1").transform.GetChild(0).gameObject;
                    MonoBehaviour[] components = entreeIngPart2Movement.GetComponents<MonoBehaviour>();
                    for (int i = 0; i < components.Length; i++)
                    {
                        components[i].enabled = true;
                    }
                    position = new Vector3(entreeIngPart2Movement.transform.position.x, entreeIngPart2Movement.transform.position.y + 2, tutorialArrow.transform.position.z);
                    break;
                }
            case 10:
                {
                    entreeIngDressing = GameObject.Find("DressingsHolder/Dressing3").gameObject;
                    MonoBehaviour[] components = entreeIngDressing.GetComponents<MonoBehaviour>();
                    for (int i = 0; i < components.Length; i++)
                    {
                        components[i].enabled = true;
                    }
                    position = new Vector3(entreeIngDressing.transform.position.x, entreeIngDressing.transform.position.y + 2, tutorialArrow.transform.position.z);
                    break;
                }
            default:
                {
                    // Any unlisted step loads description 0 and does not move the arrow.
                    stepId = 0;
                    break;
                }
        }

        // For example, restaurant 2 and step 3 give
        // "GUI/Restaurant-2/Tutorial/Cook/tutorialDescription3".
        descriptionImagePath = "GUI/Restaurant-" + MapController.selectedRestaurant + "/Tutorial/Cook/tutorialDescription" + stepId;
        // Resources.Load returns null when no sprite exists at the path, which leaves the
        // description blank.
        tutorialArrow.transform.GetChild(1).transform.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(descriptionImagePath);
        tutorialArrow.transform.position = position;
    }

    public void RunSideOrderTutorialWithStepID(int id)
    {
        Debug.LogError("/////RunSideOrderTutorialWithStepID/////");
        // The step number only picks the description; the side-order dish is the target for every
        // step.
        int stepId = id;
        Vector3 position = tutorialArrow.transform.position;
        string descriptionImagePath = string.Empty;

        sideOrder = GameObject.Find("SideOrder/SideOrderDish");
        MonoBehaviour[] components = sideOrder.GetComponents<MonoBehaviour>();
        for (int i = 0; i < components.Length; i++)
        {
            components[i].enabled = true;
        }
        position = new Vector3(sideOrder.transform.position.x, sideOrder.transform.position.y + 2, tutorialArrow.transform.position.z);

        descriptionImagePath = "GUI/Restaurant-" + MapController.selectedRestaurant + "/Tutorial/Cook/tutorialDescription" + stepId;
        tutorialArrow.transform.GetChild(1).transform.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(descriptionImagePath);
        tutorialArrow.transform.position = position;
        // Unlike the basic runner, this also moves the description (child 1) to 2 units above
        // child 0.
        tutorialArrow.transform.GetChild(1).transform.position = new Vector3(tutorialArrow.transform.GetChild(0).transform.position.x, tutorialArrow.transform.GetChild(0).transform.position.y + 2, tutorialArrow.transform.position.z);
    }

    public void PropogateToNextStep()
    {
        // Turns off the object the current step turned on, so the player can no longer use it once
        // the step is done.
        switch (stepID)
        {
            case 1:
                {
                    // The null check allows advancing past a step whose object was never looked
                    // up.
                    if (mainIngredientPart1 != null) {
                        MonoBehaviour[] components = mainIngredientPart1.GetComponents<MonoBehaviour>();
                        for (int i = 0; i < components.Length; i++)
                        {
                            components[i].enabled = false;
                        }
                    }
                    break;
                }
            case 2:
                {
                    if (mainIngredientPart2 != null) {
                        MonoBehaviour[] components = mainIngredientPart2.GetComponents<MonoBehaviour>();
                        for (int i = 0; i < components.Length; i++)
                        {
                            components[i].enabled = false;
                        }
                    }
                    break;
                }
            case 3:
                {
                    if (mainIngredientPart2Movement != null) {
                        MonoBehaviour[] components = mainIngredientPart2Movement.GetComponents<MonoBehaviour>();
                        for (int i = 0; i < components.Length; i++)
                        {
                            components[i].enabled = false;
                        }
                    }
                    break;
                }
            case 6:
                {
                    if (mainIngredientDressing != null) {
                        MonoBehaviour[] components = mainIngredientDressing.GetComponents<MonoBehaviour>();
                        for (int i = 0; i < components.Length; i++)
                        {
                            components[i].enabled = false;
                        }
                    }
                    break;
                }
            case 7:
                {
                    if (entreeIngPart1 != null) {
                        MonoBehaviour[] components = entreeIngPart1.GetComponents<MonoBehaviour>();
                        for (int i = 0; i < components.Length; i++)
                        {
                            components[i].enabled = false;
                        }
                    }
                    break;
                }
            case 8:
                {
                    if (entreeIngPart2 != null) {
                        MonoBehaviour[] components = entreeIngPart2.GetComponents<MonoBehaviour>();
                        for (int i = 0; i < components.Length; i++)
                        {
                            components[i].enabled = false;
                        }
                    }
                    break;
                }
            case 9:
                {
                    if (entreeIngPart2Movement != null) {
                        MonoBehaviour[] components = entreeIngPart2Movement.GetComponents<MonoBehaviour>();
                        for (int i = 0; i < components.Length; i++)
                        {
                            components[i].enabled = false;
                        }
                    }
                    break;
                }
            case 10:
                {
                    if (entreeIngDressing != null) {
                        MonoBehaviour[] components = entreeIngDressing.GetComponents<MonoBehaviour>();
                        for (int i = 0; i < components.Length; i++)
                        {
                            components[i].enabled = false;
                        }
                    }
                    break;
                }
            default:
                {
                    break;
                }
        }

        // Increments for every step, including unlisted ones. For example, stepID 3 disables the
        // cached kitchenware child and becomes 4.
        stepID++;
    }

    public void FinishTutorialSteps()
    {
        Debug.LogError("-> here");
        tutorialArrow.SetActive(false);
           // The arrow stays hidden for 1.5 s of scaled time before the finishing sequence starts.
           StartCoroutine (AddDelay(1.5f));
    }

    IEnumerator AddDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        // From here on, time runs at 0.1, which stretches the later 0.5 s waits.
        PauseTimeForFinishingSteps();
    	tutorialArrow.SetActive (true);
        switch (tutorialType)
        {
            case TutorialType.Tut_Basic:
                {
                    RunBasicTutorialFinishingSteps();
                    break;
                }
            case TutorialType.Tut_Dressing:
                {
                    RunBasicTutorialFinishingSteps();
                    break;
                }
            // Side-order finishing is not started here; it only shows the arrow, and
            // RunSideOrderTutorialFinishingSteps runs that sequence.
            case TutorialType.Tut_SideOrder:
                {
                    break;
                }
            case TutorialType.Tut_Default:
                {
                    break;
                }
        }
    }

    void RunBasicTutorialFinishingSteps()
    {
		// FindGameObjectWithTag returns null when nothing has the tag, so a "trashbin" object must
		// exist, or the arrow placement below throws.
		GameObject trash = GameObject.FindGameObjectWithTag ("trashbin");

        string descriptionImagePath = string.Empty;
        // Only Basic and Dressing reach this method, so the else branch shows the Dressing
        // variant.
        if (tutorialType == TutorialType.Tut_Basic)
        {
            descriptionImagePath = "GUI/Restaurant-" + MapController.selectedRestaurant + "/Tutorial/Cook/tutorialDescription4_1";
        }
        else
        {
            descriptionImagePath = "GUI/Restaurant-" + MapController.selectedRestaurant + "/Tutorial/Cook/tutorialDescription4_2";
        }
        tutorialArrow.transform.GetChild(1).transform.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(descriptionImagePath);
        tutorialArrow.transform.position = new Vector3(trash.transform.position.x, trash.transform.position.y + 2, tutorialArrow.transform.position.z);
        // Places the description 0.3 right of and 2.5 above child 0, using child 0's z.
        tutorialArrow.transform.GetChild(1).transform.position = new Vector3(tutorialArrow.transform.GetChild(0).transform.position.x + 0.3f, tutorialArrow.transform.GetChild(0).transform.position.y + 2.5f, tutorialArrow.transform.GetChild(0).transform.position.z);

        // Sets stepID to the finishing step rather than incrementing it.
        stepID = 4;
		// At time scale 0.1, this 0.5 s wait lasts about 5 real seconds.
		StartCoroutine (ChangeBasicTutorialFinishingStep(0.5f));
    }

    IEnumerator ChangeBasicTutorialFinishingStep(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject plate = GameObject.Find("KitchenWare/1_1");
        string descriptionImagePath = "GUI/Restaurant-" + MapController.selectedRestaurant + "/Tutorial/Cook/tutorialDescription5";
        // Hides child 0 while the plate description is shown.
        tutorialArrow.transform.GetChild(0).gameObject.SetActive(false);
        tutorialArrow.transform.GetChild(1).transform.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(descriptionImagePath);
        // The arrow sits 2 units to the right of the plate at the plate's height, not above it.
        tutorialArrow.transform.position = new Vector3(plate.transform.position.x + 2, plate.transform.position.y, tutorialArrow.transform.position.z);
		StartCoroutine (TutorialFinished(0.5f));
    }

    public void RunSideOrderTutorialFinishingSteps()
    {
        // Slows time itself because, unlike the basic path, no earlier coroutine has done so.
        PauseTimeForFinishingSteps();
        GameObject sideOrderDish = GameObject.Find("SideOrder/SideOrderDish");
        // Uses the current stepID, so the description depends on how far PropogateToNextStep has
        // advanced.
        string descriptionImagePath = "GUI/Restaurant-" + MapController.selectedRestaurant + "/Tutorial/Cook/tutorialDescription" + stepID;
        tutorialArrow.transform.GetChild(0).gameObject.SetActive(false);
        tutorialArrow.transform.GetChild(1).transform.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(descriptionImagePath);
        tutorialArrow.transform.position = new Vector3(sideOrderDish.transform.position.x, sideOrderDish.transform.position.y + 2, tutorialArrow.transform.position.z);
        StartCoroutine(TutorialFinished(0.5f));
    }

    IEnumerator TutorialFinished(float delay)
    {
		yield return new WaitForSeconds(delay);
        // false re-enables every script that ShowTutorialWithID disabled.
        DisableAllTouchableObjects(false);
		tutorialArrow.SetActive (false);
		isTutorialActive = false;
        // Saves completion under the key at [selected restaurant, tutorialTypeID], so
        // tutorialTypeID must have been set by ShowTutorialWithID.
        PlayerPrefs.SetInt(SharedPreferences.tutorialCompleted[MapController.selectedRestaurant, tutorialTypeID], 1);
        // Returns time to normal speed after the 0.1 slowdown.
        UnPauseTimeForFinishingSteps();
        // Notifies the GameController-tagged object cached in Awake by method name.
        gameController.SendMessage("AllowCustomerCreation");
    }
}
