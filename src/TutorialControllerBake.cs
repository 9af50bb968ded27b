/*
*	This class controls the tutorial tips in Cooking Tutorial scene
*
*/


using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the step-by-step tutorial tips in the baking kitchen. For each step it moves a shared
/// arrow object over the object to press and swaps that arrow's description sprite. It gates input
/// by turning off every behaviour on the touchable objects and then turning the current target's
/// behaviours back on.
/// </summary>
public class TutorialControllerBake : MonoBehaviour {

	/// <summary>
	/// Only Tut_Basic has an explicit value; the others follow as 1, 2 and 3. ShowTutorialWithID
	/// copies the first three into tutorialTypeID with the same numbers.
	/// </summary>
	public enum TutorialType
	{
		Tut_Basic = 0,
		Tut_Dressing,
		Tut_SideOrder,
		Tut_Default
	}

	/// <summary>
	/// Set true by ShowTutorialWithID, and set false again by Start and by TutorialFinished.
	/// </summary>
	public bool isTutorialActive;

	/// <summary>
	/// Picks the case in the step runners and PropogateToNextStep, and is built into every
	/// description sprite name. Only PropogateToNextStep and RunBasicTutorialFinishingSteps advance
	/// it; nothing in this class ever lowers it.
	/// </summary>
	public int stepID;
	/// <summary>
	/// Child 1 must carry a SpriteRenderer for the description. Child 0 is the anchor that child 1
	/// is placed against, and the finishing steps hide it.
	/// </summary>
	public GameObject tutorialArrow;

	public TutorialControllerBake.TutorialType tutorialType;
	/// <summary>
	/// Every entry must be assigned, because DisableAllTouchableObjects calls GetComponents on each
	/// one without a check.
	/// </summary>
	public GameObject[] allTouchableObjects;
	/// <summary>
	/// Stays -1 until a Basic, Dressing or SideOrder tutorial is shown, and is then used as the
	/// second index into SharedPreferences.tutorialCompleted.
	/// </summary>
	private int tutorialTypeID;

	/// <summary>
	/// Holds whatever scale PauseTime saw. UnPauseTime restores it, so PauseTime should run first;
	/// before that the field holds 0.
	/// </summary>
	private float savedTimeScale;

	//Ingredient_1
	GameObject mainIngredientPart1;		//--->step 1
	GameObject mainIngredientPart2;		//--->step 2
	/// <summary>
	/// Found only at step 3. Step 8 reads it again without searching, so step 3 must have run
	/// earlier in the same scene, or step 8 hits a null reference.
	/// </summary>
	GameObject mainIngredientPart2Movement;	//--->step 3 and step 8
	GameObject mainIngredientDressing;	//--->step 6

	//Ingredient_2
	GameObject entreeIngPart1;		//--->step 11
	GameObject entreeIngPart2;		//--->step 12
	/// <summary>
	/// Assigned at step 13 and read again at step 18. As with the main ingredient, step 18 depends
	/// on step 13 having run first.
	/// </summary>
	GameObject entreeIngPart2Movement;	//--->step 13 and step 18
	GameObject entreeIngDressing;		//--->step 16

	GameObject sideOrder;			//--->step 7

    //! references
    GameObject gameController;

	void Awake()
	{
        // Time.timeScale is global and survives scene loads, and this class leaves it at 0, 0.1 or
        // 1, so it is reset before anything else runs.
        Time.timeScale = 1;		//reset to normal speed

        // Found by tag once here, and used only at the very end to restart customer creation.
        gameController = GameObject.FindGameObjectWithTag("GameController");
	}


	// Use this for initialization
	void Start ()  
	{
		isTutorialActive = false;
        // This overwrites any value set in the Inspector, so the type has to be passed to
        // ShowTutorialWithID. If that call runs before Start, Start then resets the active flag
        // and the type.
        tutorialType = TutorialType.Tut_Default;
		tutorialTypeID = -1;
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	//Used to pause time(for UI reasons)
	public void PauseTime()
	{
		// Saves the scale before freezing it, so UnPauseTime can return to any speed, not only 1.
		savedTimeScale = Time.timeScale;
		Time.timeScale = 0;
	}

	//Used to unpause time(for UI reasons)
	public void UnPauseTime()
	{
		Time.timeScale = savedTimeScale;
	}

	//Pause time, but in a slow way
	private void PauseTimeForFinishingSteps()
	{
        // A scale of 0.1 slows time rather than stopping it. WaitForSeconds counts scaled time, so
        // each 0.5 second wait in the finishing coroutines lasts about 5 real seconds.
        Time.timeScale = 0.1f;
	}

	//Unpause time, but in a slow way
	private void UnPauseTimeForFinishingSteps()
	{
        Time.timeScale = 1;
	}

	//Show tutorial
	public void ShowTutorialWithID(TutorialType type)
	{
		isTutorialActive = true;
		tutorialArrow.SetActive(true);
		tutorialType = type;
		// Every touchable object is locked before the step runner re-enables its single target.
		// Doing this after the runner would lock the target too.
		DisableAllTouchableObjects(true);

		switch(tutorialType)
		{
		//Basic Tutorials case
		case TutorialType.Tut_Basic:
			{
				tutorialTypeID = 0;
				// Basic and Dressing share one step runner. They differ only in tutorialTypeID and
				// in the sprite suffix used while finishing.
				RunBasicTutorialWithStepID(stepID);
			}
			break;

		//Dressing Tutorials case
		case TutorialType.Tut_Dressing:
			{
				tutorialTypeID = 1;
				RunBasicTutorialWithStepID(stepID);
			}
			break;

		//SideOrder Tutorials case
		case TutorialType.Tut_SideOrder:
			{
				tutorialTypeID = 2;
				// The side order runner handles only step 7; any other id keeps the arrow where it
				// is.
				RunSideOrderTutorialWithStepID(stepID);
			}
			break;

		//DEBUG case
		case TutorialType.Tut_Default:
			// The arrow is still shown and input is still locked here, but no step runs, so the
			// arrow is neither moved nor given a new sprite.
			break;

		//Default
		default:
			break;
		}
	}

	//Disable all touchable objects in the scene during the tutorial(each TouchableObject implements it)
	void DisableAllTouchableObjects(bool value)
	{
		// The argument is inverted: true turns the behaviours off and false turns them back on.
		bool bolValue = !value;
		for (int i = 0; i < allTouchableObjects.Length; i++)
		{
			// All MonoBehaviours on the object are toggled, not just its touch handler.
			MonoBehaviour[] allMono = allTouchableObjects[i].GetComponents<MonoBehaviour>();
			for (int j = 0; j < allMono.Length; j++)
			{
				allMono[j].enabled = bolValue;
			}
		}
	}

	//Run the tutorial tips and steps(inside game)
	public void RunBasicTutorialWithStepID(int id)
	{
		//Value of the step
		int tutorialStep = id;

		//Positions to be arranged
		Vector3 pos = tutorialArrow.transform.position;

		//String to be build
		string imagePath = string.Empty;

		// Only steps 1, 2, 3, 6, 8, 11, 12, 13, 16 and 18 are handled. Any other id keeps the
		// arrow where it is and loads the description sprite for step 0.
		switch(tutorialStep)
		{
		//step == 1
		case 1:
			{
				// GameObject.Find returns null when no active object matches the path, and the
				// next line would then throw.
				mainIngredientPart1 = GameObject.Find(("IngredientsHolder/Ingredient-01"));
				MonoBehaviour[] mainIngredientPart1Mono = mainIngredientPart1.GetComponents<MonoBehaviour>();
				for (int j = 0; j < mainIngredientPart1Mono.Length; j++)
				{
					mainIngredientPart1Mono[j].enabled = true;
				}
				// The arrow sits 2 units above the target and keeps its own z. For example, a
				// target at (3, -1, 0) with the arrow at z -5 gives (3, 1, -5).
				pos = new Vector3(mainIngredientPart1.transform.position.x, mainIngredientPart1.transform.position.y + 2.0f, tutorialArrow.transform.position.z);
			}
			break;

		//step == 2
		case 2:
			{
				mainIngredientPart2 = GameObject.Find(("IngredientsHolder/Ingredient-03"));
				MonoBehaviour[] mainIngredientPart2Mono = mainIngredientPart2.GetComponents<MonoBehaviour>();
				for (int j = 0; j < mainIngredientPart2Mono.Length; j++)
				{
					mainIngredientPart2Mono[j].enabled = true;
				}
				pos = new Vector3(mainIngredientPart2.transform.position.x, mainIngredientPart2.transform.position.y + 2.0f, tutorialArrow.transform.position.z);
			}
			break;

		//step == 3
		case 3:
			{
				// Unlike the other targets, the kitchenware at step 3 is only pointed at; its
				// behaviours stay as they are.
				mainIngredientPart2Movement = GameObject.Find("KitchenWare/1_1").gameObject;
				pos = new Vector3(mainIngredientPart2Movement.transform.position.x, mainIngredientPart2Movement.transform.position.y + 2.0f, tutorialArrow.transform.position.z);
			}
			break;

		//step == 6
		case 6:
			{
				mainIngredientDressing = GameObject.Find("DressingsHolder/Dressing1").gameObject;
				MonoBehaviour[] mainIngredientDressingMono = mainIngredientDressing.GetComponents<MonoBehaviour>();
				for (int j = 0; j < mainIngredientDressingMono.Length; j++)
				{
					mainIngredientDressingMono[j].enabled = true;
				}
				pos = new Vector3(mainIngredientDressing.transform.position.x, mainIngredientDressing.transform.position.y + 2.0f, tutorialArrow.transform.position.z);
			}
			break;
		
		//step == 8
		case 8:
			{
				// This reuses the object found at step 3 instead of searching again.
				pos = new Vector3(mainIngredientPart2Movement.transform.position.x, mainIngredientPart2Movement.transform.position.y + 2.0f, tutorialArrow.transform.position.z);
			}
			break;
		
		//step == 11
		case 11:
			{
				entreeIngPart1 = GameObject.Find(("IngredientsHolder/Ingredient-02"));
				MonoBehaviour[] entreeIngPart1Mono = entreeIngPart1.GetComponents<MonoBehaviour>();
				for (int j = 0; j < entreeIngPart1Mono.Length; j++)
				{
					entreeIngPart1Mono[j].enabled = true;
				}
				pos = new Vector3(entreeIngPart1.transform.position.x, entreeIngPart1.transform.position.y + 2.0f, tutorialArrow.transform.position.z);
			}
			break;
		
		//step == 12
		case 12:
			{
				entreeIngPart2 = GameObject.Find(("IngredientsHolder/Ingredient-04"));
				MonoBehaviour[] entreeIngPart2Mono = entreeIngPart2.GetComponents<MonoBehaviour>();
				for (int j = 0; j < entreeIngPart2Mono.Length; j++)
				{
					entreeIngPart2Mono[j].enabled = true;
				}
				pos = new Vector3(entreeIngPart2.transform.position.x, entreeIngPart2.transform.position.y + 2.0f, tutorialArrow.transform.position.z);
			}
			break;
		
		//step == 13
		case 13:
            // For restaurant 4 the target is the first child of 4_1, and its behaviours are
            // enabled. Every other restaurant uses 2_1 and leaves its behaviours untouched.
            if (MapController.selectedRestaurant == 4) {
                entreeIngPart2Movement = GameObject.Find("KitchenWare/4_1").transform.GetChild(0).gameObject;
                MonoBehaviour[] entreeIngPart2MovementMono = entreeIngPart2Movement.GetComponents<MonoBehaviour>();
                for (int j = 0; j < entreeIngPart2MovementMono.Length; j++)
                {
                    entreeIngPart2MovementMono[j].enabled = true;
                }
                pos = new Vector3(entreeIngPart2Movement.transform.position.x, entreeIngPart2Movement.transform.position.y + 2.0f, tutorialArrow.transform.position.z);
            } else {
				entreeIngPart2Movement = GameObject.Find("KitchenWare/2_1").gameObject;
            	pos = new Vector3(entreeIngPart2Movement.transform.position.x, entreeIngPart2Movement.transform.position.y + 2.0f, tutorialArrow.transform.position.z);
            }
			break;

		//step == 16
		case 16:
			{
				entreeIngDressing = GameObject.Find("DressingsHolder/Dressing3").gameObject;
				MonoBehaviour[] entreeIngDressingMono = entreeIngDressing.GetComponents<MonoBehaviour>();
				for (int j = 0; j < entreeIngDressingMono.Length; j++)
				{
					entreeIngDressingMono[j].enabled = true;
				}
				pos = new Vector3(entreeIngDressing.transform.position.x, entreeIngDressing.transform.position.y + 2.0f, tutorialArrow.transform.position.z);
			}
			break;

		//step == 18
		case 18:
			{
				pos = new Vector3(entreeIngPart2Movement.transform.position.x, entreeIngPart2Movement.transform.position.y + 2.0f, tutorialArrow.transform.position.z);
			}
			break;

		//Default
		default:
			//Revert to default tip choice just in case
			tutorialStep = 0;
			break;
		}

        //build string to get path
        imagePath = "GUI/Restaurant-" + MapController.selectedRestaurant + "/Tutorial/Bake/" + "tutorialDescription" + tutorialStep;
		// Restaurant 2 at step 11 loads "GUI/Restaurant-2/Tutorial/Bake/tutorialDescription11"
		// from a Resources folder. If no sprite exists at that path, Resources.Load returns null
		// and the description goes blank.
		tutorialArrow.transform.GetChild(1).transform.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(imagePath);
		tutorialArrow.transform.position = pos;
		// Only step 8 moves the description, placing it 2.5 above child 0. Every other step leaves
		// it where it was last put.
		if (tutorialStep == 8)
			tutorialArrow.transform.GetChild(1).transform.position = new Vector3(tutorialArrow.transform.GetChild(0).transform.position.x, tutorialArrow.transform.GetChild(0).transform.position.y + 2.5f, tutorialArrow.transform.GetChild(0).transform.position.z);
	}

	//Run the tutorial tips and steps(inside game)
	public void RunSideOrderTutorialWithStepID(int id)
	{
		//Value of the step
		int tutorialStep = id;

		//Positions to be arranged
		Vector3 pos = tutorialArrow.transform.position;

		//String to be build
		string imagePath = string.Empty;

		// Unlike the basic runner, an unknown id is not reset to 0 here, so the sprite name uses
		// that id as given.
		switch(tutorialStep)
		{
			//step == 7
			case 7:
				{
					sideOrder = GameObject.Find("SideOrder/SideOrderDish");
					MonoBehaviour[] sideOrderMono = sideOrder.GetComponents<MonoBehaviour>();
					for (int j = 0; j < sideOrderMono.Length; j++)
					{
						sideOrderMono[j].enabled = true;
					}
					pos = new Vector3(sideOrder.transform.position.x, sideOrder.transform.position.y + 2.0f, tutorialArrow.transform.position.z);
				}
				break;

			default:
				break;
		}

        //build string to get path
        imagePath = "GUI/Restaurant-" + MapController.selectedRestaurant + "/Tutorial/Bake/" + "tutorialDescription" + tutorialStep;
		tutorialArrow.transform.GetChild(1).transform.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(imagePath);
		tutorialArrow.transform.position = pos;
		// Places the description 2 units above child 0, taking its z from the arrow root.
		tutorialArrow.transform.GetChild(1).transform.position = new Vector3(tutorialArrow.transform.GetChild(0).transform.position.x, tutorialArrow.transform.GetChild(0).transform.position.y + 2.0f, tutorialArrow.transform.position.z);
	}

	//Run the tutorial tips and steps(outside game)
	public void PropogateToNextStep()
	{
		// Undoes what the step runner enabled for the current step, then advances stepID. It does
		// not show the next step, so the caller has to run it afterwards. Steps 3, 8, 13, 18 and
		// unknown ids change nothing but still advance the step.
		switch(stepID)
		{
			//1---->Press on ingriedient_1 to open ingriedient_1 box
		case 1:
			{
				if (mainIngredientPart1 != null)
				{
					MonoBehaviour[] mainIngredientPart1Mono = mainIngredientPart1.GetComponents<MonoBehaviour>();
					for (int j = 0; j < mainIngredientPart1Mono.Length; j++)
					{
						mainIngredientPart1Mono[j].enabled = false;
					}
				}
			}
			break;

			//2---->take ingriedient_1 base out of the bin
		case 2:
			{
				if (mainIngredientPart2 != null)
				{
					MonoBehaviour[] mainIngredientPart2Mono = mainIngredientPart2.GetComponents<MonoBehaviour>();
					for (int j = 0; j < mainIngredientPart2Mono.Length; j++)
					{
						mainIngredientPart2Mono[j].enabled = false;
					}
				}
			}
			break;
			
			//3---->move ingriedient_1 to tray
		case 3:
			{
				if (mainIngredientPart2Movement != null)
				{
				}
			}
			break;

			//6---->take dressing to ingriedient_1
		case 6:
			{
				if (mainIngredientDressing != null)
				{
					MonoBehaviour[] mainIngredientDressingMono = mainIngredientDressing.GetComponents<MonoBehaviour>();
					for (int j = 0; j < mainIngredientDressingMono.Length; j++)
					{
						mainIngredientDressingMono[j].enabled = false;
					}
				}
			}
			break;
			
			//8---->Wait for ingriedient_1
		case 8:
			{

			}
			break;

			//11---->Press on ingriedient_2 to open ingriedient_2 box
		case 11:
			{
				if (entreeIngPart1 != null)
				{
					MonoBehaviour[] entreeIngPart1Mono = entreeIngPart1.GetComponents<MonoBehaviour>();
					for (int j = 0; j < entreeIngPart1Mono.Length; j++)
					{
						entreeIngPart1Mono[j].enabled = false;
					}
				}
			}
			break;

			//12---->take ingriedient_2 base out of the bin
		case 12:
			{
				if (entreeIngPart2 != null)
				{
					MonoBehaviour[] entreeIngPart2Mono = entreeIngPart2.GetComponents<MonoBehaviour>();
					for (int j = 0; j < entreeIngPart2Mono.Length; j++)
					{
						entreeIngPart2Mono[j].enabled = false;
					}
				}
			}
			break;
			
			//13---->move ingriedient_2 to tray
		case 13:
			{
				if (entreeIngPart2Movement != null)
				{
				}
			}
			break;

			//16---->take dressing to ingriedient_2
		case 16:
			{
				if (entreeIngDressing != null)
				{
					MonoBehaviour[] entreeIngDressingMono = entreeIngDressing.GetComponents<MonoBehaviour>();
					for (int j = 0; j < entreeIngDressingMono.Length; j++)
					{
						entreeIngDressingMono[j].enabled = false;
					}
				}
			}
			break;
			
			//18---->Wait for ingriedient_2
		case 18:
			{					
			}
			break;


			//Default case
		default:
			break;

		}

		//increase the stepID to go to the next step
		stepID ++;
	}

	//Finish tutorial steps
	public void FinishTutorialSteps()
	{
		// Hides the arrow, then waits 1.5 seconds of scaled time before the finishing tips appear.
		tutorialArrow.SetActive(false);
		StartCoroutine(AddDelay(1.5f));
	}

	IEnumerator AddDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		// From here on time runs at a tenth of normal speed until TutorialFinished restores it.
		PauseTimeForFinishingSteps();
		tutorialArrow.SetActive(true);
		// For SideOrder this coroutine only slows time and re-shows the arrow. Its finishing tip
		// comes from the public RunSideOrderTutorialFinishingSteps instead.
		switch(tutorialType)
		{
			//Basic Tutorials case
			case TutorialType.Tut_Basic:
				{
					RunBasicTutorialFinishingSteps();
				}
				break;
				
				//Dressing Tutorials case
			case TutorialType.Tut_Dressing:
				{
					RunBasicTutorialFinishingSteps();
				}
				break;
				
				//SideOrder Tutorials case
			case TutorialType.Tut_SideOrder:
				break;
				
				//DEBUG case
			case TutorialType.Tut_Default:
				{
					break;
				}
		}
	}

	//Basic Tutorials finish runner
	private void RunBasicTutorialFinishingSteps()
	{
		GameObject bin = GameObject.FindGameObjectWithTag("trashbin");

		//Image path to be built
		string imagePath = string.Empty;
		// Basic gets the suffix "_1" and every other type gets "_2". For example, Dressing at step
		// 9 in restaurant 1 loads ".../tutorialDescription9_2".
		if (tutorialType == TutorialType.Tut_Basic){
			imagePath = "GUI/Restaurant-" + MapController.selectedRestaurant + "/Tutorial/Bake/" + "tutorialDescription" + stepID + "_1";
		}else{
			imagePath = "GUI/Restaurant-" + MapController.selectedRestaurant + "/Tutorial/Bake/" + "tutorialDescription" + stepID + "_2";
		}
		tutorialArrow.transform.GetChild(1).transform.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(imagePath);
		tutorialArrow.transform.position = new Vector3(bin.transform.position.x, bin.transform.position.y + 2.0f, tutorialArrow.transform.position.z);
		// The description is offset 0.9 to the right and 2.5 up from child 0.
		tutorialArrow.transform.GetChild(1).transform.position = new Vector3(tutorialArrow.transform.GetChild(0).transform.position.x + 0.9f, tutorialArrow.transform.GetChild(0).transform.position.y + 2.5f, tutorialArrow.transform.GetChild(0).transform.position.z);

		// Advanced here so that the next coroutine loads the following description, which has no
		// suffix.
		stepID ++;
		StartCoroutine(ChangeBasicTutorialFinishingStep(0.5f));
	}
	
	IEnumerator ChangeBasicTutorialFinishingStep(float delay)
	{
		yield return new WaitForSeconds(delay);

		// KitchenWare/1_1 is used whatever the restaurant. The arrow is moved 2 units to its right
		// at the same height.
		GameObject plate = GameObject.Find("KitchenWare/1_1");
		string descriptionImagePath = "GUI/Restaurant-" + MapController.selectedRestaurant + "/Tutorial/Bake/" + "tutorialDescription" + stepID;
		// The pointer child is hidden for the last tips, and nothing in this class turns it back
		// on.
		tutorialArrow.transform.GetChild(0).gameObject.SetActive(false);
		tutorialArrow.transform.GetChild(1).transform.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(descriptionImagePath);
		tutorialArrow.transform.position = new Vector3(plate.transform.position.x + 2.0f, plate.transform.position.y, tutorialArrow.transform.position.z);
		
		StartCoroutine(TutorialFinished(0.5f));
	}

	//SideOrder Tutorials finish runner
	public void RunSideOrderTutorialFinishingSteps()
	{
		//Stop time to prepare for the next step!
		PauseTimeForFinishingSteps();

		//Positions to be arranged
		GameObject gameobj = GameObject.Find("SideOrder/SideOrderDish");
		// Sprite name uses the current stepID without a suffix. Time is already slowed, so the 0.5
		// second wait below lasts about 5 real seconds.
		string imagePath = "GUI/Restaurant-" + MapController.selectedRestaurant + "/Tutorial/Bake/" + "tutorialDescription" + stepID;
		tutorialArrow.transform.GetChild(0).gameObject.SetActive(false);
		tutorialArrow.transform.GetChild(1).transform.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(imagePath);
		tutorialArrow.transform.position = new Vector3(gameobj.transform.position.x, gameobj.transform.position.y + 2.0f, tutorialArrow.transform.position.z);
		
		StartCoroutine(TutorialFinished(0.5f));
	}

	//Common tutorial runner for all cases
	IEnumerator TutorialFinished(float delay)
	{
		// Once the wait is over, input is unlocked and the completion flag is saved under the key
		// for this restaurant and tutorial type. Time is then set to exactly 1, not to any saved
		// value.
		yield return new WaitForSeconds(delay);
		
		DisableAllTouchableObjects(false);
		tutorialArrow.SetActive(false);
		// The game controller then receives AllowCustomerCreation through SendMessage. By default
		// Unity logs an error if nothing on that object handles the message.
		isTutorialActive = false;

		//prepare for next tut
		PlayerPrefs.SetInt(SharedPreferences.tutorialCompleted[MapController.selectedRestaurant,tutorialTypeID], 1);//1 = tut completed

		//Unstop time to prepare for the next step!
		UnPauseTimeForFinishingSteps();

        //Allow customers to be created again
        gameController.SendMessage("AllowCustomerCreation");
    }
}
