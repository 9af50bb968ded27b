/*
 * Lets the player drag one serving plate with mouse or touch. On release, it decides where the
 * plate goes: the trash bin, a customer in delivery range, its start position, back into its oven,
 * or a free oven nearby. Dropping an uncooked plate on an oven enables IngredientsCookHandler_1,
 * which disables this component while cooking and re-enables it with isMealCooked set, so the same
 * drop logic then offers delivery. A delivery only hands the order to CustomerController, and
 * Update later polls that customer's correct or incorrect flag to consume or return the plate.
 * Movmentchecking flags are shared between plates so that one plate at a time follows the pointer.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlateHandler_1 : MonoBehaviour
{
    /// <summary>
    /// Set by IngredientsCookHandler_1 when cooking completes. It selects the delivery paths on
    /// drop and is cleared when the plate is binned.
    /// </summary>
    public bool isMealCooked = false;//we should only serve the plate if meal is cooked

    public bool plateDragged = false; //we should only drag the plate when we are using player interface to drag the plate
    /// <summary>
    /// False only while the plate sits in an oven. IngredientsCookHandler_1 burns the dish only
    /// while it is false, and the bin path uses it to decide whether to free that oven.
    /// </summary>
    public bool isMealOutOfOven = true;
    /// <summary>
    /// Candidate ovens, searched in array order. The first active, empty one within 1 unit of the
    /// drop receives the plate.
    /// </summary>
    public GameObject[] dishOvens;
    /// <summary>
    /// Set after a delivery so Update keeps polling servedCustomer until that customer reports the
    /// order as correct or incorrect.
    /// </summary>
    private bool checkServeStatus = false;
    /// <summary>
    /// The tag the plate had at Start. Dragging changes the tag to "servingPlate", and each drop
    /// outcome puts it back.
    /// </summary>
    private string initialTag;
    /// <summary>
    /// Spawn position captured in Start. resetPosition returns here, and the drop logic measures
    /// "back at start" against it.
    /// </summary>
    private Vector3 currentPosition;
    /// <summary>
    /// The spot where the plate was snapped inside its oven. A plate dropped elsewhere is put back
    /// here.
    /// </summary>
    private Vector3 ovenPosition;
    private GameObject servedCustomer = null;
    private GameObject trashbin;
    /// <summary>
    /// The oven last chosen for this plate. It is freed when the plate leaves it, and its sound is
    /// stopped on pickup and drop.
    /// </summary>
    private GameObject dishOvenSelected;
    private GameObject tutorialManager;
    /// <summary>
    /// Order content passed to CustomerController.receiveOrder. This class only clears it, after a
    /// correct serve or a binning.
    /// </summary>
    public List<int> deliveryItemsContent = new List<int>();

    /// <summary>
    /// Used on frames with no new press, so a plate is picked up only on the frame the press
    /// begins.
    /// </summary>
    private Ray emptyRay = new Ray();
    /// <summary>
    /// Refreshed every frame in Update. Dragging clears every entry's check except this plate's,
    /// and release sets them all back to true.
    /// </summary>
    public Movmentchecking[] Movmentchecking;
    Vector3 scaleReferenceVector;
    private RaycastHit hitInfo;
    private Ray ray;
    private Vector3 _Pos;
    void Start()
    {
        isMealOutOfOven = true;
        isMealCooked = false;
        servedCustomer = null;
        checkServeStatus = false;
        initialTag = this.gameObject.tag;
        plateDragged = false;
        currentPosition = this.transform.position;
        trashbin = GameObject.FindGameObjectWithTag("trashbin");
        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");
        scaleReferenceVector = this.transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        // FindObjectsOfType returns only active objects, so refetching each frame keeps the drag
        // lock in step with the plates currently showing.
        Movmentchecking = FindObjectsOfType<Movmentchecking>();

        managePlayerTouch();
        // A correct serve consumes the plate: the dish is destroyed, the plate resets and
        // deactivates, and its own cooking ware is marked empty for reuse. The customer's flag is
        // cleared first so the same result is handled once.
        if (checkServeStatus && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasMainOrderCorrect == true) {
            checkServeStatus = false;
            servedCustomer.GetComponent<CustomerController>().wasMainOrderCorrect = false;

            deliveryItemsContent.Clear();
            //destroy the meal
            GameObject dish = transform.GetChild(0).gameObject;
            string ingredientID = dish.name;
            Debug.Log("ingredientID: " + ingredientID);
            // "M" dishes release ingredient slots 0 and 2, and "A" dishes release slots 1 and 3,
            // lowering their counts and allowing new ones. An ID with neither letter changes no
            // counts.
            if (ingredientID.Contains("M"))
            {

                MainGameController.mainIngredientsInfo[0].CurrentCount--;
                MainGameController.mainIngredientsInfo[0].CanCreate = true;
                MainGameController.mainIngredientsInfo[2].CurrentCount--;
                MainGameController.mainIngredientsInfo[2].CanCreate = true;
            }
            else if (ingredientID.Contains("A")) {

                MainGameController.mainIngredientsInfo[1].CurrentCount--;
                MainGameController.mainIngredientsInfo[1].CanCreate = true;
                MainGameController.mainIngredientsInfo[3].CurrentCount--;
                MainGameController.mainIngredientsInfo[3].CanCreate = true;
            }
            Destroy(dish);

            isMealCooked = false;

            servedCustomer = null;

            resetPosition();
            // Deactivating stops this object's Update and its coroutines, but the remaining lines
            // of this call still run.
            this.gameObject.SetActive(false);
            this.transform.GetComponent<CookingWareHandler_1>().isCookingWareEmpty = true;
            this.transform.GetComponent<Renderer>().material.color = Color.white;
        }
        // A wrong serve only sends the plate back to its start position with its dish still on it,
        // so it can be dragged again.
        if (checkServeStatus && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasMainOrderInCorrect == true) {
            checkServeStatus = false;
            servedCustomer.GetComponent<CustomerController>().wasMainOrderInCorrect = false;
            servedCustomer = null;
            resetPosition();
        }
    }


    /// <summary>
    /// Picks the plate up on a new press, moves it while the button is held, and triggers placement
    /// on release.
    /// </summary>
    private void managePlayerTouch()
    {

		// A touch that begins this frame takes priority over a mouse press. Otherwise the default
		// ray is used.
		if (Input.touches.Length > 0 && Input.touches [0].phase == TouchPhase.Began) {
			ray = Camera.main.ScreenPointToRay( Input.touches[0].position);
		}
		else if (Input.GetMouseButtonDown (0)) {
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		} else {
			ray = emptyRay;
		}
        if (Physics.Raycast(ray, out hitInfo)) {
                       GameObject objectTouched = hitInfo.transform.gameObject;

            // Every plate's handler sees the same hit, so requiring the hit object's name to equal
            // this object's name lets only the touched plate react. Plates sharing a name would
            // all react.
            if (objectTouched.tag.Contains("servingPlate") && objectTouched.name == this.gameObject.name) //check if the object touched has a plate tag
            {
                this.gameObject.tag = "servingPlate"; //make it clear that we are dragging the plate

                if (dishOvenSelected != null) {
                    // Picking up a plate silences its oven's sound effect.
                    AudioController.Instance.StopEffect(dishOvenSelected.GetComponent<AudioSource>());
                }

                plateDragged = true;
            }
        }
        // Only a plate whose own check is still true may move. Moving clears check on every plate
        // and then restores it on this one, so other plates fail this test until release resets
        // all the flags.
        if (Input.GetMouseButton(0) && plateDragged && gameObject.GetComponent<Movmentchecking>().check)
        {
            followInputPosition(); //accessing method that makes the ingredient plate to follow the mouse position
            foreach (Movmentchecking mc in Movmentchecking)
            {
                mc.check = false;
            }
            gameObject.GetComponent<Movmentchecking>().check = true;
        }

        // Besides a mouse release, this also fires on any frame with no touch and no held button,
        // so a drag ends as soon as input stops.
        if (Input.GetMouseButtonUp(0) || (Input.touches.Length <1 && !Input.GetMouseButton(0))) {
            //first we check if the ingredient Dish needs to be checked if it could be delivered
            if (plateDragged)
            {
                placeServingPlate();
            }
        }

    }

    /// <summary>
    /// Decides where a released plate goes. Outside a tutorial, a drop within 1 unit of the bin is
    /// handled first and returns early. Otherwise the cooked state selects the delivery, return or
    /// oven-snapping paths, and an uncooked plate is offered to a free oven. Every path that does
    /// not return ends by clearing the drag and releasing all movement locks.
    /// </summary>
    private void placeServingPlate()
    {
        GameObject[] customerList = GameObject.FindGameObjectsWithTag("customer");
        if (!tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
        {
            float distanceToBin = Vector3.Distance(trashbin.transform.position, this.transform.position);
            // A distance of exactly 0 is excluded, so a plate at the bin's exact position is not
            // binned.
            if (distanceToBin > 0 && distanceToBin <= 1)
            {
                // Captured before isMealOutOfOven is forced to true below, so the oven it sat in
                // can still be freed afterwards.
                bool wasInOven = !isMealOutOfOven;
                GameObject dish = transform.GetChild(0).gameObject;
                string ingredientID = dish.name;
                Debug.Log("ingredientID: " + ingredientID);
                // Only a plate holding an "M" or "A" dish is binned. Any other child just sends
                // the plate back to its start.
                if (ingredientID.Contains("M") || ingredientID.Contains("A"))
                {
                    deliveryItemsContent.Clear();
                    //destroy the meal
                    if (ingredientID.Contains("M"))
                    {
                        MainGameController.mainIngredientsInfo[0].CurrentCount--;
                        MainGameController.mainIngredientsInfo[0].CanCreate = true;
                        MainGameController.mainIngredientsInfo[2].CurrentCount--;
                        MainGameController.mainIngredientsInfo[2].CanCreate = true;
                    }
                    else
                    {

                        MainGameController.mainIngredientsInfo[1].CurrentCount--;
                        MainGameController.mainIngredientsInfo[1].CanCreate = true;
                        MainGameController.mainIngredientsInfo[3].CurrentCount--;
                        MainGameController.mainIngredientsInfo[3].CanCreate = true;
                    }
                    Destroy(dish);
                    resetPosition();
                    // Both the plate's own cooking ware and, further down, the oven it sat in are
                    // marked empty.
                    this.transform.GetComponent<CookingWareHandler_1>().isCookingWareEmpty = true;
                    if (dishOvenSelected != null) {
                        AudioController.Instance.StopEffect(dishOvenSelected.GetComponent<AudioSource>());
                    }
                    AudioController.Instance.PlayEffect(trashbin.GetComponent<TrashBinController_1>().deleteSfx);
                    // The timer is stopped before the cook handler is disabled, since disabling
                    // alone would leave the coroutine counting.
                    this.transform.GetComponent<IngredientsCookHandler_1>().StopRunTimerCoRoutine();
                    this.transform.GetComponent<IngredientsCookHandler_1>().enabled = false;
				this.gameObject.SetActive(false);
                    this.transform.GetComponent<Renderer>().material.color = Color.white;
                    this.gameObject.tag = initialTag;
                    plateDragged = false;
                    foreach (Movmentchecking mc in Movmentchecking)
                    {
                        mc.check = true;
                    }
                    isMealCooked = false;
                    isMealOutOfOven = true;
                    Debug.Log("Product thrown in bin.");
                }
                else
                {
                    resetPosition();
                    this.gameObject.tag = initialTag;
                    isMealOutOfOven = true;

                    plateDragged = false;
                    foreach (Movmentchecking mc in Movmentchecking)
                    {
                        mc.check = true;
                    }
                }

                if (dishOvenSelected != null && wasInOven) //i.e. make the oven reusable if the dish, cooked or burned, was still in it.
                {
                    dishOvenSelected.transform.GetComponent<CookingWareHandler_1>().isCookingWareEmpty = true;

                }
                // Returning skips the shared tail below. Both branches above have already cleared
                // the drag and the movement locks themselves.
                return;
            }
        }
        //check if it is close to the delivery zone. then it should be dropped at the delivery zone
        if (isMealCooked)
        {   //if the meal is cooked
            if (!this.transform.GetComponent<IngredientsCookHandler_1>().isDishBurned)
            { //check only if the meal is cooked and not burned

                // If several customers are in delivery range, the last one in the tag search's
                // order is chosen.
                bool isAnyCustomerOrderedThisFood = false;
                GameObject currentCustomer = null;
                for (int i = 0; i < customerList.Length; i++)
                {
                    if (customerList[i].GetComponent<CustomerController>().isCloseEnoughToDelivery)
                    {
                        currentCustomer = customerList[i];
                        isAnyCustomerOrderedThisFood = true;
                    }
                    
                }
             
                //check if the food is dropped at delivery zone
                if (isAnyCustomerOrderedThisFood) //to check if any of the customer ordered main or aux or both
                { //meal has to be thrown on proper delivery side. else... get back the meal

                    // The plate stays where it was dropped. Update resolves it once the customer
                    // sets its correct or incorrect flag.
                    Debug.Log("Delivered to customer");
                    this.gameObject.tag = initialTag;
                    AudioController.Instance.StopEffect(dishOvenSelected.GetComponent<AudioSource>());
                    //delivery based on the ingredeitnManagement
                    servedCustomer = currentCustomer;
                    checkServeStatus = true;
                    currentCustomer.GetComponent<CustomerController>().receiveOrder(deliveryItemsContent);


                    isMealOutOfOven = true;
                    // The oven is freed at handoff, so it can take another plate while this one
                    // waits for the customer's result.
                    dishOvenSelected.transform.GetComponent<CookingWareHandler_1>().isCookingWareEmpty = true;

					this.transform.GetComponent<IngredientsCookHandler_1>().StopRunTimerCoRoutine();
					this.transform.GetComponent<IngredientsCookHandler_1>().enabled = false;
                }
                else
                {
                    Debug.Log("Not delivered to customer");

                    this.gameObject.tag = initialTag;
                    // A drop within 1 unit of the start position takes the plate out of its oven
                    // for good: the oven is freed, its sound stops, the timer is stopped and the
                    // cook handler is disabled.
                    float distCheckCurrentPosition = Vector3.Distance(this.transform.position, currentPosition);
                    if (distCheckCurrentPosition <= 1)
                    {   //meal back to start position
                        isMealOutOfOven = true;
                        dishOvenSelected.transform.GetComponent<CookingWareHandler_1>().isCookingWareEmpty = true;


						AudioController.Instance.StopEffect(dishOvenSelected.GetComponent<AudioSource>());

						this.transform.GetComponent<IngredientsCookHandler_1>().StopRunTimerCoRoutine();
						this.transform.GetComponent<IngredientsCookHandler_1>().enabled = false;

                        resetPosition();
                        //tutorial step check
                        if (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel) {
                            if (tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive) {
                                int tutIndex = tutorialManager.GetComponent<TutorialControllerBake>().stepID;
                                // Steps below 9 jump to 11, steps above 11 jump to 3, and 9 to 11
                                // stay. For Basic, 11 replays that step and 3 finishes. For
                                // Dressing, 11 becomes 6 and anything else becomes 16.
                                if (tutIndex < 9) {
                                    tutIndex = 11;
                                } else if (tutIndex > 11) {
                                    tutIndex = 3;
                                }


                                // The clamped step is stored before the tutorial type is checked,
                                // and the Dressing branch overwrites it again. A type other than
                                // these two keeps the clamped value without running any step.
                                tutorialManager.GetComponent<TutorialControllerBake>().stepID = tutIndex;

                                if (tutorialManager.GetComponent<TutorialControllerBake>().tutorialType == TutorialControllerBake.TutorialType.Tut_Basic) {

                                    if (tutIndex == 11) {
                                        tutorialManager.GetComponent<TutorialControllerBake>().RunBasicTutorialWithStepID(tutIndex);
                                    } else if (tutIndex == 3) {
                                        tutorialManager.GetComponent<TutorialControllerBake>().PropogateToNextStep();
                                        tutorialManager.GetComponent<TutorialControllerBake>().FinishTutorialSteps();
                                    }
                                } else if (tutorialManager.GetComponent<TutorialControllerBake>().tutorialType == TutorialControllerBake.TutorialType.Tut_Dressing) {
                                    if (tutIndex == 11) {
                                        tutIndex = 6;
                                        tutorialManager.GetComponent<TutorialControllerBake>().stepID = tutIndex;
                                        tutorialManager.GetComponent<TutorialControllerBake>().RunBasicTutorialWithStepID(tutIndex);
                                    } else {
                                        tutIndex = 16;
                                        tutorialManager.GetComponent<TutorialControllerBake>().stepID = tutIndex;
                                        tutorialManager.GetComponent<TutorialControllerBake>().RunBasicTutorialWithStepID(tutIndex);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {   //if the plate is still in the oven, put it back at the oven position
                        // isMealOutOfOven is still false if the plate never left its oven. A stray
                        // drop therefore snaps it back to the saved oven spot, and cooking
                        // continues.
                        if (!isMealOutOfOven)
                        {
                            this.transform.position = ovenPosition;
                        }
                        else
                        {   
                            
							// A cooked plate that is already out of the oven and dropped away from
							// the start still returns there and stops its timer.
							this.transform.GetComponent<IngredientsCookHandler_1>().StopRunTimerCoRoutine();
							this.transform.GetComponent<IngredientsCookHandler_1>().enabled = false;
							resetPosition (); //ingredientPlate just returns to its original position
                            //tutorial step check
                            if (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel) {
                                if (tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive) {
                                    int tutIndex = tutorialManager.GetComponent<TutorialControllerBake>().stepID;
                                    // Steps back five. Basic then advances and finishes, while
                                    // Dressing adds three for a net of two back, e.g. step 13
                                    // becomes 8 and then 11, which is run.
                                    tutIndex -= 5;
                                    tutorialManager.GetComponent<TutorialControllerBake>().stepID = tutIndex;
                                    if (tutorialManager.GetComponent<TutorialControllerBake>().tutorialType == TutorialControllerBake.TutorialType.Tut_Basic) {
                                        tutorialManager.GetComponent<TutorialControllerBake>().PropogateToNextStep();
                                        tutorialManager.GetComponent<TutorialControllerBake>().FinishTutorialSteps();
                                    } else if (tutorialManager.GetComponent<TutorialControllerBake>().tutorialType == TutorialControllerBake.TutorialType.Tut_Dressing) {
                                        tutIndex = tutIndex + 3;
                                        tutorialManager.GetComponent<TutorialControllerBake>().stepID = tutIndex;
                                        tutorialManager.GetComponent<TutorialControllerBake>().RunBasicTutorialWithStepID(tutIndex);
                                    }
                                }
                            }
                        }
                    }
                }

            }
            else  //if the meal was cooked and burned.
            {
                
                this.gameObject.tag = initialTag;
                float distCheckCurrentPosition = Vector3.Distance(this.transform.position, currentPosition);
                // A burned dish is never delivered. It can only go back to its start, back to its
                // oven, or to the bin through the earlier check.
                float distCheckOvenPosition = Vector3.Distance(this.transform.position, ovenPosition);
                // Within 1 unit of the start, the burned plate leaves its oven for good, freeing
                // the oven and stopping its timer.
                if (distCheckCurrentPosition <= 1)
                {   //burnt meal back to start position
                    isMealOutOfOven = true;
                    dishOvenSelected.transform.GetComponent<CookingWareHandler_1>().isCookingWareEmpty = true;

					AudioController.Instance.StopEffect(dishOvenSelected.GetComponent<AudioSource>());

					this.transform.GetComponent<IngredientsCookHandler_1>().StopRunTimerCoRoutine();
					this.transform.GetComponent<IngredientsCookHandler_1>().enabled = false;
                    resetPosition();

                }
                else
                {
                    // A plate already out of the oven goes to whichever of its start and its oven
                    // spot is nearer, with ties going to the start. A plate still in the oven
                    // always returns to it.
                    if (isMealOutOfOven && distCheckCurrentPosition <= distCheckOvenPosition)
                    {   //meal back to start position
                        resetPosition(); //ingredientPlate just returns to its original position
                    }
                    else
                    {   //place the meal in the oven
                        this.transform.position = ovenPosition;
                    }

                }
            }

        }
        else
        {
            Debug.LogError ("yeeeaahh");
            float distFromOven;
            bool isValidDistFromCC = false;
            //find the first available oven close enough to the place where the plate is dropped at
            for (int i = 0; i < dishOvens.Length; i++)
            {
                if (dishOvens[i].activeInHierarchy && dishOvens[i].transform.GetComponent<CookingWareHandler_1>().isCookingWareEmpty == true)
                {  //the current oven should be avaiable for cooking, i.e. the cooking ware should be empty
                    distFromOven = Vector3.Distance(this.transform.position, dishOvens[i].transform.position);
                    if (distFromOven <= 1)
                    {  //if it is close enough to oven <i>, then it automatically starts the cooking process

                        GameObject dish = transform.GetChild(0).gameObject;
                        string ingredientID = dish.name;

                        isValidDistFromCC = true;

                        // The dish is offset inside the oven by type: an "M" dish goes up and
                        // left, and others go down and right. For example, an oven at (2, 1, 0)
                        // puts an "M" plate at (1.75, 1.2, 0) and other plates at (2.25, 0.73, 0).
                        if (ingredientID.Contains("M")) {
                            this.transform.position = new Vector3(dishOvens[i].transform.position.x - 0.25f, dishOvens[i].transform.position.y + 0.2f, dishOvens[i].transform.position.z);
                        } else {
                            this.transform.position = new Vector3(dishOvens[i].transform.position.x + 0.25f, dishOvens[i].transform.position.y - 0.27f, dishOvens[i].transform.position.z);
                        }
                      
                        isMealOutOfOven = false;
                        // The snapped spot is remembered so later stray drops can return the plate
                        // here.
                        ovenPosition = this.transform.position;



                        dishOvenSelected = dishOvens[i].gameObject;
                        dishOvens[i].transform.GetComponent<CookingWareHandler_1>().isCookingWareEmpty = false;

                        // Enabling the cook handler runs its OnEnable, which disables this
                        // component and starts the cooking timer, so the plate cannot be dragged
                        // until it is cooked.
                        this.transform.GetComponent<IngredientsCookHandler_1>().enabled = true; //enable the cook handler so it starts cooking the dish
                        break;
                    }
                }
            }
            //if it is dragged outside the oven reset to its original position
            if (!isValidDistFromCC) {
                resetPosition();
            }


            this.gameObject.tag = initialTag;
        }

        // Shared tail for every drop that is not binned: end the drag and let all plates move
        // again.
        plateDragged = false;
       
        foreach(Movmentchecking mc in Movmentchecking)
        {
            mc.check = true;
        }

    }
    //resets the plate to its original position

    private void resetPosition()
    {

        // Moves the plate back to the spawn point recorded in Start. currentPosition is not
        // changed anywhere else in this class.
        this.transform.position = currentPosition;

    }

    private void followInputPosition()
    {
        // The plate's z is fixed at -0.5 whatever depth the screen-to-world conversion gives,
        // which keeps dragged plates in one plane.
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f); //-0.5f added for 3d game
        this.transform.position = _Pos;

    }
}
