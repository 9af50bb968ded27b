/*
 * Tests the menu scene, its in-app store and the ad logic, all reached through the
 * GameStartController object. MenuSceneTest.LoadMenu finds that object after starting
 * GameStartLayer and running one frame. Results are read from canvas objects, PlayerPrefs balances
 * and the shared log list, where store, ad network and AdManager calls leave lines that tests
 * count. StoreInventory.SwitchToPaidForTests(true) makes purchases succeed; without it they log
 * "Can not afford." and credit nothing. Ad tests turn networks on through PlayerPrefs flags such
 * as CBEnabled and UVEnabled, and check which network logged a show and how currentGameAdsCounter
 * moves.
 */
using System;
using System.Collections.Generic;
using AppTrackerUnitySDK;
using ChartboostSDK;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu scene, whose controller object holds the menu, store and ad scripts.</summary>
public abstract class MenuSceneTest : GameTest
{
	/// <summary>
	/// ShowAds logs this line once it passes the remove-ads and pro-version checks, even with no
	/// network enabled. So Count(AdsAsked) tells whether a call got that far.
	/// </summary>
	protected const string AdsAsked = "-->>AD MANAGER SHOW ADs CALLED<<--";
	protected GameObject controller;

	/// <summary>Loads GameStartLayer and runs its first frame (Start).</summary>
	protected void LoadMenu ()
	{
		Scenes.Start ("GameStartLayer");
		UnityHost.Frame ();
		// controller stays null until LoadMenu runs, so Controller<T> needs LoadMenu first.
		controller = GameObject.Find ("GameStartController");
	}

	protected T Controller<T> ()
	{
		return controller.GetComponent<T> ();
	}

	protected int Count (string line)
	{
		// Counts exact matches only; a line that merely contains the text is not counted.
		return logs.FindAll (l => l == line).Count;
	}

	protected static int Coins { get { return PlayerPrefs.GetInt (SharedPreferences.coinsCount); } }
	protected static int Diamonds { get { return PlayerPrefs.GetInt (SharedPreferences.diamondsCount); } }
	protected static string RemoveAds { get { return PlayerPrefs.GetString (SharedPreferences.removeAds); } }
}

public class MenuTests : MenuSceneTest
{
	[Fact]
	public void PlayLoadsTheMapATenthOfASecondLater ()
	{
		LoadMenu ();
		Controller<GameStartController> ().PlayGameButton ();
		// The button plays one sound at once and delays the scene load: the map is not loaded at
		// 0.05 seconds but is loaded by 0.15.
		Assert.Equal (1, Controller<AudioSource> ().oneShotCount);
		UnityHost.Run (0.05f);
		Assert.Equal ("GameStartLayer", Application.loadedLevelName);
		UnityHost.Run (0.1f);
		Assert.Equal ("RestaurantsLayer", Application.loadedLevelName);
		Assert.NotNull (GameObject.Find ("MapController"));
	}

	[Fact]
	public void StoreTakesTheMenusPlace_AndASavedShowStoreOpensItOnce ()
	{
		LoadMenu ();
		GameStartController menu = Controller<GameStartController> ();
		menu.StoreButton ();
		Assert.False (OnCanvas ("GameStartUI").activeSelf);
		Assert.True (OnCanvas ("StorePopUp").activeSelf);
		menu.StoreCloseButton ();
		Assert.True (OnCanvas ("GameStartUI").activeSelf);
		Assert.False (OnCanvas ("StorePopUp").activeSelf);

		// A saved "YES" opens the store on the next load and is rewritten to "NO", so the load
		// after that shows the menu instead.
		PlayerPrefs.SetString ("ShowStore", "YES");
		LoadMenu ();
		Assert.True (OnCanvas ("StorePopUp").activeSelf);
		Assert.Equal ("NO", PlayerPrefs.GetString ("ShowStore"));
		LoadMenu ();
		Assert.False (OnCanvas ("StorePopUp").activeSelf);
	}

	[Theory]
	[InlineData ("yes", true)]
	[InlineData ("no", false)]
	public void HeldEscapeOpensOneQuitPopupAndAsksForOneAd_UntilItIsAnswered (string answer, bool quits)
	{
		LoadMenu ();
		GameObject quitPopUp = OnCanvas ("QuitPopUp");
		// The key stays held across frames, yet 0.1 seconds of it opens the popup and asks for an
		// ad only once. Once the popup is answered, the still-held key reopens it on the next
		// frame with a second ad request.
		UnityHost.HoldKey (KeyCode.Escape);
		UnityHost.Run (0.1f);
		Assert.True (quitPopUp.activeSelf);
		Assert.Equal (1, Count (AdsAsked));

		Controller<GameStartController> ().QuitButton (answer);
		Assert.False (quitPopUp.activeSelf);
		// "yes" requests that the application quit; "no" only hides the popup.
		Assert.Equal (quits, Application.quitRequested);
		UnityHost.Frame ();
		Assert.True (quitPopUp.activeSelf);
		Assert.Equal (2, Count (AdsAsked));
	}

	[Fact]
	public void MoreGamesReachesChartboost_AndItsButtonShowsOnlyWhileCanRateIsYes ()
	{
		LoadMenu ();
		GameStartController menu = Controller<GameStartController> ();
		Assert.False (menu.moreGamesBtn.activeSelf);
		// The button follows canRate frame by frame: it is shown a frame after "YES" and hidden a
		// frame after "NO".
		PlayerPrefs.SetString (SharedPreferences.canRate, "YES");
		UnityHost.Frame ();
		Assert.True (menu.moreGamesBtn.activeSelf);
		menu.MoreGamesButton ();
		Assert.Equal (1, Count ("Chartboost: more apps shown at Default"));
		PlayerPrefs.SetString (SharedPreferences.canRate, "NO");
		UnityHost.Frame ();
		Assert.False (menu.moreGamesBtn.activeSelf);
	}
}

public class StoreTests : MenuSceneTest
{
	static string ShownArt ()
	{
		return Find<Image> ("Canvas/StorePopUp/Background/UpgradeDescription-Background/Description-Image").sprite.name;
	}

	[Fact]
	public void ARowShowsItsArt_AndRemoveAdsBuysItemSevenWhicheverRowIsSelected ()
	{
		LoadMenu ();
		Controller<GameStartController> ().StoreButton ();
		StoreController store = Controller<StoreController> ();
		// Row 1's art is shown when the store opens.
		Assert.Equal ("GUI/InApps/1", ShownArt ());
		store.SelectedRow (4);
		Assert.Equal ("GUI/InApps/4", ShownArt ());

		StoreInventory.SwitchToPaidForTests (true);
		// Remove-ads buys item 7 even while row 4, a diamond pack, is selected. It sets removeAds
		// to "true" on the next frame and gives no diamonds.
		store.BuyRemoveAds ();
		UnityHost.Frame ();
		Assert.Equal ("true", RemoveAds);
		Assert.Equal (0, Diamonds);
	}

	[Fact]
	public void Unpaid_BuyingCanNotAfford_AndNothingChanges ()
	{
		LoadMenu ();
		StoreController store = Controller<StoreController> ();
		store.SelectedRow (3);
		// Two purchase attempts give two "Can not afford." lines, while the restore still runs,
		// logs its end and marks transactions as restored. The sound played is the store's
		// ButtonPressed clip, which is checked for null so that the Same assertion means
		// something.
		store.BuyButtonPressed ();
		store.BuyRemoveAds ();
		store.CallRestore ();
		UnityHost.Run (0.1f);
		Assert.Equal (2, Count ("Can not afford."));
		Assert.Same (store.ButtonPressed, Controller<AudioSource> ().lastOneShot);
		Assert.NotNull (store.ButtonPressed);
		Assert.Contains ("Restore Ended.", logs);
		Assert.True (SoomlaStore.TransactionsAlreadyRestored ());
		Assert.Equal (0, Coins);
		Assert.Equal (0, Diamonds);
		Assert.Equal ("", RemoveAds);
	}

	[Theory]
	[InlineData (1, 1500, 0, "")]
	[InlineData (2, 5000, 0, "")]
	[InlineData (3, 10000, 0, "")]
	[InlineData (4, 0, 10, "")]
	[InlineData (5, 0, 25, "")]
	[InlineData (6, 0, 50, "")]
	[InlineData (7, 0, 0, "true")]
	[InlineData (8, 1500, 10, "true")]
	public void Paid_EachGoodIsCreditedOnce_OnTheNextFrame (int row, int coins, int diamonds, string removeAds)
	{
		LoadMenu ();
		StoreInventory.SwitchToPaidForTests (true);
		StoreController store = Controller<StoreController> ();
		store.SelectedRow (row);
		store.BuyButtonPressed ();
		// Nothing is credited before the frame; after it the row's goods are, for example 1500
		// coins, 10 diamonds and removeAds "true" for row 8. Another 0.1 seconds changes nothing,
		// so each purchase credits once.
		Assert.Equal ((0, 0, ""), (Coins, Diamonds, RemoveAds));
		UnityHost.Frame ();
		Assert.Equal ((coins, diamonds, removeAds), (Coins, Diamonds, RemoveAds));
		UnityHost.Run (0.1f);
		Assert.Equal ((coins, diamonds, removeAds), (Coins, Diamonds, RemoveAds));
	}
}

public class AdsTests : MenuSceneTest
{
	List<string> Shown ()
	{
		// " shown" with its leading space matches the networks' show lines, and "more apps" lines
		// from the More Games button are left out.
		return logs.FindAll (l => l.Contains (" shown") && !l.Contains ("more apps"));
	}

	[Fact]
	public void ShowAdsScriptAsksForAnAdOnStart ()
	{
		PlayerPrefs.SetInt (SharedPreferences.CBEnabled, 1);
		LoadMenu ();
		// The added component's Start runs on the next frame, showing one Chartboost interstitial
		// and raising currentGameAdsCounter to 1.
		controller.AddComponent<ShowAdsScript> ();
		UnityHost.Frame ();
		Assert.Equal (new[] { "Chartboost: interstitial shown at Default" }, Shown ());
		Assert.Equal (1, PlayerPrefs.GetInt (SharedPreferences.currentGameAdsCounter));
	}

	[Fact]
	public void AwakeMakesEveryNetworkReady ()
	{
		// Each network goes through a show or a load before the scene exists, so the readiness
		// asserted after LoadMenu comes from the menu's own start-up.
		Chartboost.showInterstitial (CBLocation.Default);
		AppLovin.ShowInterstitial ();
		Advertisement.Show (null, new ShowOptions { resultCallback = result => { } });
		AppTrackerAndroid.loadModule ("inapp");
		AppTrackerAndroid.loadModule ("video");
		LoadMenu ();
		Assert.True (Chartboost.hasInterstitial (CBLocation.Default));
		Assert.True (AppLovin.HasPreloadedInterstitial ());
		Assert.True (Advertisement.IsReady ());
		Assert.True (AppTrackerAndroid.isAdReady ("inapp"));
		Assert.True (AppTrackerAndroid.isAdReady ("video"));
		Assert.True (Controller<AdManager> ().ShowAdMobInterstitial ());
	}

	[Fact]
	public void NoAdForNoNetworkFlag_RemovedAds_OrTheProVersion ()
	{
		LoadMenu ();
		AdManager ads = Controller<AdManager> ();
		// With no network flag set, ShowAds still logs AdsAsked but shows nothing. Both removeAds
		// "true" and the pro version stop it before that line, so the count stays at 1.
		ads.ShowAds ();
		Assert.Equal (1, Count (AdsAsked));
		PlayerPrefs.SetInt (SharedPreferences.CBEnabled, 1);
		PlayerPrefs.SetString (SharedPreferences.removeAds, "true");
		ads.ShowAds ();
		PlayerPrefs.SetString (SharedPreferences.removeAds, "false");
		GameDataUniversalPlugin.Instance.isProVersion = true;
		try {
			ads.ShowAds ();
		} finally {
			// isProVersion sits on a shared instance, so it is put back even when the call throws,
			// keeping other tests on the free version.
			GameDataUniversalPlugin.Instance.isProVersion = false;
		}
		Assert.Equal (1, Count (AdsAsked));
		Assert.Empty (Shown ());
		Assert.Equal (0, PlayerPrefs.GetInt (SharedPreferences.currentGameAdsCounter));
	}

	[Fact]
	public void InterstitialsUntilTheCounterPassesVideoAdCounter_ThenOneVideoAndTheCycleRestarts ()
	{
		PlayerPrefs.SetInt (SharedPreferences.CBEnabled, 1);
		PlayerPrefs.SetInt (SharedPreferences.UVEnabled, 1);
		PlayerPrefs.SetInt (SharedPreferences.videoAdCounter, 2);
		LoadMenu ();
		// With videoAdCounter at 2, "IIIVI" means three interstitials, then one video once the
		// counter has passed 2, then an interstitial in a new cycle. That leaves
		// currentGameAdsCounter at 1 and logs one Unity Ads video.
		for (int i = 0; i < 5; i++) Controller<AdManager> ().ShowAds ();
		// The two log lines are matched exactly, double spaces included, and every other line maps
		// to "".
		string kinds = string.Concat (logs.ConvertAll (l =>
			l == ">>>>>>> IN ELSE (INTERSTITIAL)  <<<<<<<<<<<<<" ? "I" : l == ">>>>>>> IN IFF (VIDEO)  <<<<<<<<<<<<<" ? "V" : ""));
		Assert.Equal ("IIIVI", kinds);
		Assert.Equal (1, PlayerPrefs.GetInt (SharedPreferences.currentGameAdsCounter));
		Assert.Equal (1, Count ("Unity Ads: video shown"));
	}

	[Fact]
	public void ChartboostNotReady_FallsBackToAppLovin_AndIsCachedAgain ()
	{
		PlayerPrefs.SetInt (SharedPreferences.CBEnabled, 1);
		PlayerPrefs.SetInt (SharedPreferences.videoAdCounter, 5);
		LoadMenu ();
		// The first call uses Chartboost's ready interstitial, so the second falls back to
		// AppLovin, and Chartboost is ready again afterwards. A videoAdCounter of 5 keeps both
		// calls on the interstitial path.
		Controller<AdManager> ().ShowAds ();
		Controller<AdManager> ().ShowAds ();
		Assert.Equal (new[] { "Chartboost: interstitial shown at Default", "AppLovin: interstitial shown" }, Shown ());
		Assert.True (Chartboost.hasInterstitial (CBLocation.Default));
	}

	[Fact]
	public void MoreCoinsPaysFiftyWhenTheVideoFinishes_AndNothingWhenItFails ()
	{
		PlayerPrefs.SetInt (SharedPreferences.coinsCount, 120);
		LoadMenu ();
		ShowAdsScript script = controller.AddComponent<ShowAdsScript> ();
		// The first video finishes and adds 50, taking 120 to 170; the second fails, logs "-- Ad
		// failed" and leaves the coins alone.
		script.callMoreCoinsFun ();
		Assert.Equal (170, Coins);
		script.callMoreCoinsFun ();
		Assert.Contains ("-- Ad failed", logs);
		Assert.Equal (170, Coins);
	}
}
