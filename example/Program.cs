// The start: plays the engine's part for the game's first screens. It loads the splash, lets the
// frames run, presses the buttons and taps the map as a player would, and prints what each
// screen shows. The game's own log lines come between, marked [log] or [error].
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Lines printed here start with "==", so they stand apart from the game's [log] and [error]
	/// lines.
	/// </summary>
	static void Show (string line)
	{
		System.Console.WriteLine ("== " + line);
	}

	static T Find<T> (string name)
	{
		return GameObject.Find (name).GetComponent<T> ();
	}

	static string Label (string path)
	{
		return GameObject.Find (path).GetComponent<Text> ().text;
	}

	public static int Main ()
	{
		Scenes.Start (Scenes.Splash);
		Show ("scene: " + Application.loadedLevelName);
		// Runs a little more than five seconds of frames, so the scene name printed next is the
		// one shown after the splash has had its five seconds.
		UnityHost.Run (5.1f);
		Show ("after 5 s, scene: " + Application.loadedLevelName);

		GameStartController menu = Find<GameStartController> ("GameStartController");
		// The store component is on the same object as the menu controller.
		StoreController store = Find<StoreController> ("GameStartController");
		UnityHost.Frame ();
		menu.StoreButton ();
		Show ("store open: " + GameObject.Find ("Canvas/StorePopUp").activeSelf);
		store.SelectedRow (2);
		Show ("store row 2 shows: " + Find<Image> ("Canvas/StorePopUp/Background/UpgradeDescription-Background/Description-Image").sprite.name);
		store.BuyButtonPressed ();
		UnityHost.Frame ();
		Show ("coins after buying unpaid: " + PlayerPrefs.GetInt (SharedPreferences.coinsCount));
		menu.StoreCloseButton ();
		// The popup is reached through Canvas's transform because, once closed, it is inactive,
		// and GameObject.Find in Unity finds only active objects.
		Show ("store open: " + GameObject.Find ("Canvas").transform.Find ("StorePopUp").gameObject.activeSelf + ", menu shown: " + GameObject.Find ("Canvas/GameStartUI").activeSelf);

		menu.PlayGameButton ();
		UnityHost.Run (0.2f);
		Show ("scene: " + Application.loadedLevelName);
		UnityHost.Frame ();
		Show ("popup: " + Label ("Canvas/DailyLoginRewardPopup/Background/Reward-Label"));
		Find<MapController> ("MapController").DailyLoginRewardOkayClicked ();
		UnityHost.Run (1.1f);
		Show ("coins label: " + Label ("Canvas/Coins-Background/Coins-Text"));

		UnityHost.Tap (Scenes.BuildingX (0), Scenes.BuildingY);
		Show ("tapped Restaurant0, popup shows: " + Find<Image> ("Canvas/LockedRestaurantPopup/Restaurant-Image").sprite.name
			+ " with " + Find<Image> ("Canvas/LockedRestaurantPopup/Play-Button").sprite.name);
		// Restaurant 0 needs no xp, coins or diamonds in GameData.unlockRestaurantsRequirements.
		Find<MapController> ("MapController").LockedRestaurantPopupUnlockClicked ();
		UnityHost.Frame ();
		Show ("scene: " + Application.loadedLevelName);

		UnityHost.Frame ();
		Find<LevelsController> ("LevelsController").SelectedLevel (0);
		// Newlines in the label become " / " so each printed report stays on one line.
		Show ("level 0 info: " + Label ("Canvas/StartLevel-Popup/Background/LevelInfo-Label").Replace ("\n", " / "));
		// Exit code 0 once every step has run.
		return 0;
	}
}
