/*
 * On a new touch or left click, casts a ray from the main camera and places one ingredient when
 * the ray hits an object tagged "ingredient" that has this GameObject's name. Placement also needs
 * CanCreate set for this factory in the shared MainGameController.mainIngredientsInfo entry and
 * the check flag of the attached Movmentchecking component. Placing picks a slot from
 * ingredientsPlacement, raises the shared count, spawns the prefab under that slot with offsets
 * and scale that depend on factoryID, and on tutorial levels advances the tutorial.
 */
using UnityEngine;

public class MainIngredientsHandler : MonoBehaviour
{
    /// <summary>
    /// Indexed by factoryID - 1, the same index used for mainIngredientsInfo.
    /// </summary>
    public GameObject[] ingredientsArray;
    public GameObject[] ingredientsPlacement;
    public GameObject tutorialManager;
    /// <summary>
    /// One-based; 1 and 2 place onto plates (PlateHandler_1), any other value places into cooking
    /// ware (CookingWareHandler_1).
    /// </summary>
    public int factoryID;

    public AudioSource placementSfx;

    Ray ray;
    RaycastHit hitInfo;

    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
        managePlayerTouch();
    }

    void managePlayerTouch()
    {
        // Only the first touch is read, and a touch that has just begun takes priority over the
        // mouse.
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began)
        {
            ray=Camera.main.ScreenPointToRay(Input.touches[0].position);
        }
        else if (Input.GetMouseButtonDown(0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        }
        else
        {
            return;
        }

        if (Physics.Raycast(ray, out hitInfo))
	    {
	        GameObject touchObject=hitInfo.transform.gameObject;

            // The name check means only the ingredient object that shares this handler's name
            // triggers it.
            if(touchObject.tag=="ingredient" && touchObject.name==gameObject.name && MainGameController.mainIngredientsInfo[factoryID-1].CanCreate && gameObject.GetComponent<Movmentchecking>().check)
            {
                Debug.Log("Place Main Ingredient Part1");
                placeIngredient();
            }
        }
	}

    void placeIngredient()
    {
        int ingredientID=factoryID-1;
        // Stays -1 when no slot meets the search condition.
        int deliveryPlacementID = -1;
        // Plates take the first inactive slot, while cooking ware takes the first slot that is
        // active and still marked empty.
        if (factoryID == 1 || factoryID == 2)
        {
            for (int i = 0; i < ingredientsPlacement.Length; i++)
            {
                if (!(ingredientsPlacement[i].activeInHierarchy))
                {
                    deliveryPlacementID = i;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < ingredientsPlacement.Length; i++)
            {
                if ((ingredientsPlacement[i].activeInHierarchy) && ingredientsPlacement[i].GetComponent<CookingWareHandler_1>().isCookingWareEmpty)
                {
                    deliveryPlacementID = i;
                    break;
                }
            }
        }

        // The count is raised before the object is spawned. With MaxCount 3, the third placement
        // makes CurrentCount 3, clears CanCreate, and from then on the check in managePlayerTouch
        // rejects touches.
        MainGameController.mainIngredientsInfo[ingredientID].CurrentCount++;

        int currentCount = MainGameController.mainIngredientsInfo[ingredientID].CurrentCount;
        int maxCount = MainGameController.mainIngredientsInfo[ingredientID].MaxCount;

        if(currentCount>=maxCount)
        {
            MainGameController.mainIngredientsInfo[ingredientID].CanCreate = false;
        }

        // Activating the slot is what makes a hidden plate slot appear, and it also keeps that
        // slot from being chosen by the plate search again.
        ingredientsPlacement[deliveryPlacementID].SetActive(true);
        GameObject ingredientGameObject=Instantiate(ingredientsArray[ingredientID], new Vector3(0, 0, 0), Quaternion.Euler(90, 180, 0)) as GameObject;
        // The object is parented after Instantiate, so localPosition is reset to zero below to put
        // it at the slot's origin before the offsets are added.
        ingredientGameObject.transform.parent = ingredientsPlacement[deliveryPlacementID].transform;
        string parentName=ingredientGameObject.transform.parent.name;
        string ingredientName = ingredientGameObject.name;
        // The new name is the slot name, a hyphen, then the instance name.
        string gameObjectName = parentName+"-"+ingredientName;
        ingredientGameObject.name = gameObjectName;
        ingredientGameObject.transform.localPosition = Vector3.zero;

        if (factoryID == 1 || factoryID == 2)
        {
            // Records the factoryID in the plate's content list.
            ingredientGameObject.transform.parent.GetComponent<PlateHandler_1>().deliveryItemsContent.Add(factoryID);
            if(factoryID == 1)
            {
                ingredientGameObject.transform.localPosition = new Vector3(ingredientGameObject.transform.localPosition.x, ingredientGameObject.transform.localPosition.y+0.1f, ingredientGameObject.transform.localPosition.z+0.1f);
            }
            else
            {
                ingredientGameObject.transform.localPosition = new Vector3(ingredientGameObject.transform.localPosition.x, ingredientGameObject.transform.localPosition.y + 0.01f, ingredientGameObject.transform.localPosition.z + 0.1f);
            }
            ingredientGameObject.transform.localScale = new Vector3(0.07278176f, 0.004124201f, 0.05616003f);
            // The sound plays only for plate placements.
            AudioController.Instance.PlayEffect(placementSfx);
        }
        else
        {
            // Marking the ware as occupied makes the cooking-ware search skip this slot next time.
            ingredientsPlacement[deliveryPlacementID].GetComponent<CookingWareHandler_1>().isCookingWareEmpty = false;
            if (factoryID == 3)
            {
                ingredientGameObject.transform.localPosition = new Vector3(ingredientGameObject.transform.localPosition.x+0.06f, ingredientGameObject.transform.localPosition.y - 0.08f, ingredientGameObject.transform.localPosition.z + 0.15f);
            }
            if (factoryID == 4)
            {
                ingredientGameObject.transform.localPosition = new Vector3(ingredientGameObject.transform.localPosition.x-0.125f, ingredientGameObject.transform.localPosition.y - 0.08f, ingredientGameObject.transform.localPosition.z + 0.05f);
            }
            ingredientGameObject.transform.localScale = new Vector3(0.05f, 0.01f, 0.05f);
        }

        // Tutorial logic runs only on level 0 or on the level set in
        // GameData.unlockMainDishDressing1AtLevel.
        if (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel)
        {
            if (tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
            {
                    // The step is advanced first, so stepID is read after the change and the range
                    // checks use the new step.
                    tutorialManager.GetComponent<TutorialControllerCook>().PropogateToNextStep();
                    int currentStepID = tutorialManager.GetComponent<TutorialControllerCook>().stepID;

                    Debug.LogError("->MainIng<-\t" + currentStepID);

                    // Only steps up to 2 and steps 7 to 8 are run again here.
                    if (currentStepID <= 2)
                    {
                        Debug.LogError("!!!\t" + currentStepID);
                        tutorialManager.GetComponent<TutorialControllerCook>().RunBasicTutorialWithStepID(currentStepID);
                    }
                    else if (currentStepID >= 7 && currentStepID <= 8)
                    {
                        Debug.LogError("!!!\t" + currentStepID);
                        tutorialManager.GetComponent<TutorialControllerCook>().RunBasicTutorialWithStepID(currentStepID);
                    }
            }
        }
    }
}
