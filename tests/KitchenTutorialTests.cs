/*
 * Runs restaurant 2's tutorials by starting its kitchen scene directly, with the static state that
 * level select would leave. The bake and cook tutorial controllers share the TutorialManager
 * object. Tests check their step numbers, where the arrow points (2 units above the target),
 * whether customers may come, the time scale, and the per-type completion flags in prefs.
 */
using UnityEngine;
using Xunit;

/// <summary>The bake and cook tutorials, as MainGameController shows them and the kitchen handlers move them.</summary>
public class KitchenTutorialTests : GameTest
{
	/// <summary>
	/// Restaurant 2 is used for every tutorial completion key.
	/// </summary>
	const int Restaurant = 2;

	TutorialControllerBake bake;
	TutorialControllerCook cook;
	MainGameController game;

	// As the map and level select leave it.
	void OpenLevel (int level)
	{
		MapController.selectedRestaurant = Restaurant;
		// Setting these statics by hand stands for the map and level select; clearing
		// isLevelSelectionScene marks play inside a kitchen.
		LevelsController.selectedLevel = level;
		LevelsController.isLevelSelectionScene = false;
		MainGameController.gameTimer = GameData.timePerLevel;
		MainGameController.mission = GameData.levelMissionsRequirement [level, 0];
		Scenes.Start ("2-Pizza-Restaurant");
		UnityHost.Frame ();
		bake = Find<TutorialControllerBake> ("TutorialManager");
		cook = Find<TutorialControllerCook> ("TutorialManager");
		game = Find<MainGameController> ("GameController");
	}

	/// <summary>
	/// The arrow is read from the bake controller, and it is also the one checked for the cook
	/// tutorial's steps.
	/// </summary>
	Vector3 Arrow { get { return bake.tutorialArrow.transform.position; } }

	static Vector3 Above (Vector3 p) { return p + new Vector3 (0, 2, 0); }

	static Vector3 Above (string path) { return Above (GameObject.Find (path).transform.position); }

	static bool Completed (int type)
	{
		// Type 0 is the basic tutorial, 1 dressing and 2 side order, as these tests use them.
		return PlayerPrefs.GetInt (SharedPreferences.tutorialCompleted [Restaurant, type]) == 1;
	}

	[Fact]
	public void TheBasicTutorialRunsInLevelZeroUntilFinished ()
	{
		OpenLevel (0);
		// On a first visit to level 0 both tutorials run and no customer may come.
		Assert.True (bake.isTutorialActive);
		Assert.True (cook.isTutorialActive);
		Assert.False (game.canCreateCustomers);
		Assert.Null (GameObject.FindGameObjectWithTag ("customer"));
		Assert.Equal (Above (Scenes.SourcePosition (1)), Arrow);

		// Tapping source 1 moves the cook tutorial to step 2 and the arrow to source 3.
		TapSource (1);
		Assert.Equal (2, cook.stepID);
		Assert.Equal (Above (Scenes.SourcePosition (3)), Arrow);

		// Finishing slows time to 0.1 after 1.6 seconds; 10.1 seconds later the tutorial is done,
		// marked completed, time is back to 1, and customers may come.
		cook.FinishTutorialSteps ();
		UnityHost.Run (1.6f);
		Assert.Equal (0.1f, Time.timeScale);
		UnityHost.Run (10.1f);
		Assert.False (cook.isTutorialActive);
		Assert.True (Completed (0));
		Assert.Equal (1f, Time.timeScale);
		Assert.True (game.canCreateCustomers);

		// The saved completion keeps level 0 from starting the tutorial again.
		OpenLevel (0);
		Assert.False (bake.isTutorialActive);
		Assert.True (game.canCreateCustomers);
	}

	[Fact]
	public void TheDressingTutorialShowsOnlyInItsLevelUntilCompleted ()
	{
		// Level 3 has no tutorial.
		OpenLevel (3);
		Assert.False (bake.isTutorialActive || cook.isTutorialActive);

		// At the level that unlocks the first dressing, the dressing tutorial starts at step 6
		// with the arrow on that dressing and customers held back.
		OpenLevel (GameData.unlockMainDishDressing1AtLevel);
		Assert.Equal (TutorialControllerBake.TutorialType.Tut_Dressing, bake.tutorialType);
		Assert.Equal (TutorialControllerCook.TutorialType.Tut_Dressing, cook.tutorialType);
		Assert.Equal (6, cook.stepID);
		Assert.Equal (Above ("DressingsHolder/Dressing1"), Arrow);
		Assert.False (game.canCreateCustomers);

		// Marking type 1 completed stops the dressing tutorial from showing again.
		PlayerPrefs.SetInt (SharedPreferences.tutorialCompleted [Restaurant, 1], 1);
		OpenLevel (GameData.unlockMainDishDressing1AtLevel);
		Assert.False (bake.isTutorialActive || cook.isTutorialActive);
	}

	[Fact]
	public void SourceTapsMoveTheCookTutorialThroughStepsSevenAndEight ()
	{
		OpenLevel (GameData.unlockMainDishDressing1AtLevel);
		// The dressing's own handler (not among the scripts) leaves step 6 for step 7.
		cook.PropogateToNextStep ();
		// Running the step again moves the arrow to source 2.
		cook.RunBasicTutorialWithStepID (cook.stepID);
		Assert.Equal (Above (Scenes.SourcePosition (2)), Arrow);

		// While step 7 points at source 2, a tap on source 1 fills no plate.
		TapSource (1);
		Assert.Null (GameObject.Find ("KitchenWare/1_1"));
		TapSource (2);
		Assert.Equal (8, cook.stepID);
		Assert.Equal (Above (Scenes.SourcePosition (4)), Arrow);
		// Source 4 moves the cook tutorial to step 9, and the arrow stays on source 4.
		TapSource (4);
		Assert.Equal (9, cook.stepID);
		Assert.Equal (Above (Scenes.SourcePosition (4)), Arrow);
	}

	[Fact]
	public void CookingAndTakingPlatesHomeLeadTheBakeTutorialToItsEnd_AndEndTheCookTutorialToo ()
	{
		// Caps of 3 for all four sources let the last check tell how many plates each source
		// holds.
		for (int source = 0; source < 4; source++)
			PlayerPrefs.SetInt (SharedPreferences.mainIngredientsMaxCounts [Restaurant, source], 3);
		OpenLevel (0);
		TapSource (1);
		GameObject first = GameObject.Find ("KitchenWare/1_1");
		// During the tutorial the bin refuses the plate, which goes back to its home slot.
		Drag (first, Scenes.BinPosition);
		Assert.True (first.activeSelf);
		Assert.Equal (Scenes.PlatePosition (0), first.transform.position);

		Drag (first, Scenes.OvenPosition (0));
		// After 19 seconds in the oven the bake tutorial is at step 6 and the dish has not burned.
		UnityHost.Run (19f);
		Assert.Equal (6, bake.stepID);
		Assert.False (first.GetComponent<IngredientsCookHandler_1> ().isDishBurned);
		Drag (first, Scenes.PlatePosition (0));
		// Taking the cooked plate home moves the tutorial to step 11 and the arrow to source 2.
		Assert.Equal (11, bake.stepID);
		Assert.Equal (Above (Scenes.SourcePosition (2)), Arrow);

		TapSource (2);
		GameObject second = GameObject.Find ("KitchenWare/2_1");
		Drag (second, Scenes.OvenPosition (1));
		UnityHost.Run (13.1f);
		Assert.Equal (16, bake.stepID);
		Drag (second, Scenes.PlatePosition (3));
		Assert.Equal (4, bake.stepID);
		// After the second plate goes home, 11.7 seconds finish the bake tutorial: completed,
		// normal time, customers allowed.
		UnityHost.Run (11.7f);
		Assert.False (bake.isTutorialActive);
		Assert.True (Completed (0));
		Assert.Equal (1f, Time.timeScale);
		Assert.True (game.canCreateCustomers);

		Assert.False (cook.isTutorialActive);
		// The cook tutorial ends as well. Two rounds of taps then leave counts of 3, 3, 2, 2,
		// because sources 1 and 2 still hold the plates filled during the tutorial.
		for (int round = 0; round < 2; round++)
			for (int source = 1; source <= 4; source++) TapSource (source);
		Assert.Equal (new[] { 3, 3, 2, 2 }, System.Array.ConvertAll (MainGameController.mainIngredientsInfo, info => info.CurrentCount));
	}

	[Fact]
	public void TheSideOrderTutorialPointsAtTheDishAndFinishesItsOwnType ()
	{
		OpenLevel (0);
		// Both controllers aim the side order tutorial at the side dish; the bake controller is
		// put at step 7 first.
		cook.ShowTutorialWithID (TutorialControllerCook.TutorialType.Tut_SideOrder);
		Assert.Equal (Above ("SideOrder/SideOrderDish"), Arrow);
		bake.stepID = 7;
		bake.ShowTutorialWithID (TutorialControllerBake.TutorialType.Tut_SideOrder);
		Assert.Equal (Above ("SideOrder/SideOrderDish"), Arrow);

		// Finishing slows time to 0.1; after 5.1 seconds only type 2 is completed, time is back to
		// 1, customers may come, and the arrow is hidden.
		bake.RunSideOrderTutorialFinishingSteps ();
		Assert.Equal (0.1f, Time.timeScale);
		UnityHost.Run (5.1f);
		Assert.True (Completed (2));
		Assert.False (Completed (0));
		Assert.Equal (1f, Time.timeScale);
		Assert.True (game.canCreateCustomers);
		Assert.False (bake.tutorialArrow.activeSelf);
	}
}
