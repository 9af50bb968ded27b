/*
 * Picks and shows full-screen ads from several networks, all of them set up once in Awake: Unity
 * Ads, Chartboost, AppLovin, AdMob and Leadbolt AppTracker are each initialised and have an ad
 * cached or loaded. ShowAds makes the decisions. It reads on/off flags and counters from
 * PlayerPrefs, switches between a video turn and interstitial turns, and calls the per-network
 * show methods. Each show method returns true only when its network had an ad ready, so the caller
 * can fall back to another network. MoreCoins plays a Unity ad whose Finished result adds 50 coins
 * to the saved count, and the remaining handlers only log SDK events.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using ChartboostSDK;
public class AdManager : MonoBehaviour
{
	/// <summary>
	/// AdMob interstitial created and loaded in Awake; ShowAdMobInterstitial shows it only when
	/// IsLoaded reports true.
	/// </summary>
	GoogleMobileAds.Api.InterstitialAd interstitial;
	/// <summary>
	/// Runs once when the component loads, so every network is initialised and has an ad requested
	/// before ShowAds or MoreCoins can ask for one.
	/// </summary>
	void Awake()
	{		
		// Unity Ads is initialised only where the platform supports it, using the ID from
		// GameDataUniversalPlugin.Instance with test mode off.
		if (Advertisement.isSupported) {
			Advertisement.Initialize(GameDataUniversalPlugin.Instance.unityAdID, false);
		} else {
			print ("Platform not supported");
		}
		

		//************* Chartboost Sdk initialisation *************\\
		Chartboost.cacheInterstitial (CBLocation.Default);

		//************* Applovin Sdk initialisation *************\\
		AppLovin.InitializeSdk ();
		// Preloading here lets HasPreloadedInterstitial be true on the first showApplovinAds call;
		// after that, showApplovinAds preloads again whenever it finds nothing ready.
		AppLovin.PreloadInterstitial ();

		//************* Admob Sdk initialisation *************\\
		// Initialize an InterstitialAd.
		this.interstitial = new GoogleMobileAds.Api.InterstitialAd(GameDataUniversalPlugin.Instance.adMobId);
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build(); 
		// Load the interstitial with the request.
		this.interstitial.LoadAd (request);
		
		request = new AdRequest.Builder().Build();
		// Must come after the interstitial is constructed above, since RegisterAdMobEvents
		// subscribes to events on that object.
		this.RegisterAdMobEvents ();
		
		//************* AppTracker Sdk initialisation *************\\
		// Register for AppTracker Events
		AppTrackerUnitySDK.AppTrackerAndroid.onModuleLoadedEvent += onModuleLoaded;
		AppTrackerUnitySDK.AppTrackerAndroid.onModuleClosedEvent += onModuleClosed;
		AppTrackerUnitySDK.AppTrackerAndroid.onModuleFailedEvent += onModuleFailed;
		AppTrackerUnitySDK.AppTrackerAndroid.onModuleCachedEvent += onModuleCached;
		AppTrackerUnitySDK.AppTrackerAndroid.onMediaFinishedEvent += onMediaFinished;	
		
		// The handlers above are attached before the session starts and the two placements are
		// cached, so events raised by these calls reach them.
		AppTrackerUnitySDK.AppTrackerAndroid.startSession(GameDataUniversalPlugin.Instance.leadBoltSDKKey); 		// Start a session
		
		// The "inapp" and "video" placement names cached here are the same strings the two
		// Leadbolt show methods test with isAdReady.
		AppTrackerUnitySDK.AppTrackerAndroid.loadModuleToCache("inapp");							// Load multiple modules of the different types
		AppTrackerUnitySDK.AppTrackerAndroid.loadModuleToCache("video");
		
	}
	/// <summary>
	/// Returns true once a show has been requested, which tells ShowAds to skip its fallback; the
	/// result callback only logs and grants no reward, unlike MoreCoins.
	/// </summary>
	public bool showUnityAds(){
		if (Advertisement.IsReady()) {
			
			var options = new ShowOptions();
			options.resultCallback = delegate(ShowResult result) {
				Debug.Log(result.ToString());
				
			};
			
			Advertisement.Show(null, options);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// When no interstitial is stored for the default location, this requests a new cache and
	/// returns false, so a later call may succeed; the caller decides whether to try another
	/// network.
	/// </summary>
	public bool showChartboostAds() {
		
		Debug.Log("--!!--CALL IN CHARTBOOST--!!--");
		if (Chartboost.hasInterstitial (CBLocation.Default)) 
		{
			Debug.Log("--!!-- CHARTBOOST AVAILABLE--!!--");
			Chartboost.showInterstitial (CBLocation.Default);
			return true;
		}
		else 
		{Chartboost.cacheInterstitial (CBLocation.Default);return false;}
	}
	
	/// <summary>
	/// Same contract as showChartboostAds: if an interstitial is preloaded it is shown and true is
	/// returned, otherwise one is preloaded and false is returned.
	/// </summary>
	public bool showApplovinAds(){
		Debug.Log("--!!--CALL IN APPLOVin--!!--");
		if (AppLovin.HasPreloadedInterstitial()) {
			Debug.Log("--!!-- APPLOVin AVAILABLE --!!--");
			AppLovin.ShowInterstitial();
			return true;
		}
		AppLovin.PreloadInterstitial ();
		return false;
	}
	
	
	/// <summary>
	/// Readiness is checked with isAdReady and the ad is then presented with loadModule; when the
	/// placement is not ready nothing new is requested here, so the cache started in Awake is what
	/// lets this return true.
	/// </summary>
	public bool showLeadboltApptrackerInterstitialAds() {
		
		if (AppTrackerUnitySDK.AppTrackerAndroid.isAdReady("inapp")) {
			// Load 'interstitial' format
			AppTrackerUnitySDK.AppTrackerAndroid.loadModule("inapp");
			return true;
		}
		
		return false;
		
	}
	
	/// <summary>
	/// Video counterpart of the method above, using the "video" placement; ShowAds pairs it with
	/// showUnityAds as either the first choice or the fallback.
	/// </summary>
	public bool showLeadboltApptrackerVideoAds() {
		if (AppTrackerUnitySDK.AppTrackerAndroid.isAdReady("video")) {
			// Load 'video' format
			AppTrackerUnitySDK.AppTrackerAndroid.loadModule("video");
			return true;
		}
		return false;
	}
	
	
	// Register interstitial events.
	void RegisterAdMobEvents() {
		// Called when an ad request has successfully loaded.
		this.interstitial.AdLoaded += AdMobEventHandler.HandleAdLoaded;
		// Called when an ad request failed to load.
		this.interstitial.AdFailedToLoad += AdMobEventHandler.HandleAdFailedToLoad;
		// Called when an ad is clicked.
		this.interstitial.AdOpened += AdMobEventHandler.HandleAdOpened;
		// Called when the user is about to return to the application after clicking on an ad.
		this.interstitial.AdClosing += AdMobEventHandler.HandleAdClosing;
		// Called when the user returned from the app after an ad click.
		this.interstitial.AdClosed += AdMobEventHandler.HandleAdClosed;
		// Called when the ad click caused the user to leave the application.
		this.interstitial.AdLeftApplication += AdMobEventHandler.HandleAdLeftApplication;
	}

	/// <summary>
	/// Returns false without showing while the interstitial requested in Awake has not finished
	/// loading; load and display progress is reported to AdMobEventHandler through the events
	/// registered above.
	/// </summary>
	public bool ShowAdMobInterstitial(){
		Debug.Log ("Call-In-ShowAdMobInterstitial");
		if (interstitial.IsLoaded()) {
			Debug.Log ("Showing-ShowAdMobInterstitial");
			interstitial.Show ();
			return true;
		} else {
			Debug.Log ("Admob Interstitial is not loaded yet.");

			return false;
		}
	}
	void onModuleLoaded(string placement){
		print("Ad successfully loaded");
	}
	
	void onModuleClosed(string placement){
		print("Ad closed by user");
	}
	
	/// <summary>
	/// cached tells whether the failure happened while caching or while loading for display;
	/// placement and error are not used.
	/// </summary>
	void onModuleFailed(string placement, string error, bool cached){
		if(cached){
			print("Ad failed to cache");
		}else{
			print("Ad failed to load");
		}
	}
	
	void onModuleCached(string placement){
		print("Ad successfully cached");
	}
	
	void onMediaFinished(bool viewCompleted){
		if(viewCompleted){
			
		}
	}
	
	/// <summary>
	/// Does nothing for pro builds, when the removeAds preference is the string "true", or unless
	/// didSBRFinish is 1 or the Chartboost or AppLovin flag is positive. Otherwise
	/// currentGameAdsCounter decides the turn. While it is not above videoAdCounter, an
	/// interstitial is tried and the counter goes up by one. Once it is above, a video is tried and
	/// the counter returns to 0. With videoAdCounter at 2, the counter runs 0, 1, 2 over three
	/// interstitial turns, then 3 triggers a video turn and resets it.
	/// </summary>
	public void ShowAds(){
		if(!GameDataUniversalPlugin.Instance.isProVersion && PlayerPrefs.GetString(SharedPreferences.removeAds)!="true")
		{
			Debug.Log("-->>AD MANAGER SHOW ADs CALLED<<--");
			// PlayerPrefs.GetInt returns 0 for a missing key, so flags that were never written
			// count as disabled.
			if(PlayerPrefs.GetInt(SharedPreferences.didSBRFinish,0)==1 || PlayerPrefs.GetInt(SharedPreferences.CBEnabled)>0 || PlayerPrefs.GetInt(SharedPreferences.ALEnabled)>0)
			{
				int currentAdCounter = PlayerPrefs.GetInt(SharedPreferences.currentGameAdsCounter,0);
				int currentVideoAdCounter = PlayerPrefs.GetInt(SharedPreferences.videoAdCounter,0);
				if(currentAdCounter > currentVideoAdCounter){
					//video add
					Debug.Log(">>>>>>> IN IFF (VIDEO)  <<<<<<<<<<<<<");
					// When only one of UVEnabled and LBVEnabled is positive, that network is tried
					// alone with no fallback.
					if(PlayerPrefs.GetInt(SharedPreferences.UVEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.LBVEnabled)==0)
					{
						showUnityAds();
					}else if(PlayerPrefs.GetInt(SharedPreferences.LBVEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.UVEnabled)==0){
						showLeadboltApptrackerVideoAds();
					}else if(PlayerPrefs.GetInt(SharedPreferences.LBVEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.UVEnabled)>0){
						// With both video networks enabled, adFourID names the one to try first
						// and the other becomes the fallback; any value other than "UV" or "LBV",
						// including a missing key, shows nothing.
						string videoAdId = PlayerPrefs.GetString(SharedPreferences.adFourID,string.Empty);
						if(videoAdId=="UV"){
							if(showUnityAds()){
							}else{
								showLeadboltApptrackerVideoAds();
							}
						}else if(videoAdId=="LBV"){
							if(showLeadboltApptrackerVideoAds()){
							}else{
								showUnityAds();
							}
						}else
						{
							Debug.Log("incorrect video ad sdk");
						}
					}else{
						Debug.Log("video ads disabled from plist file");
					}
					// The reset happens on every video turn, whether or not an ad was shown, so
					// the next interstitial cycle starts over.
					currentAdCounter = 0;
					PlayerPrefs.SetInt(SharedPreferences.currentGameAdsCounter,currentAdCounter);
				}else{
					Debug.Log(">>>>>>> IN ELSE (INTERSTITIAL)  <<<<<<<<<<<<<");
					int variableChanger = -1;
					//static ads
					if(PlayerPrefs.GetInt(SharedPreferences.CBEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.ALEnabled)==0 && PlayerPrefs.GetInt(SharedPreferences.LBEnabled)==0)
					{
						//CBA
						Debug.Log("++++++ Ads Condition 1 ++++++++++");
						// In this block the LBEnabled flag selects ShowAdMobInterstitial, not a
						// Leadbolt method. With only CBEnabled positive, Chartboost is tried first
						// and AppLovin is still the fallback.
						if(showChartboostAds()){
						}else{
							showApplovinAds();	
						}
					}else if(PlayerPrefs.GetInt(SharedPreferences.ALEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.CBEnabled)==0 && PlayerPrefs.GetInt(SharedPreferences.LBEnabled)==0){
						//AppLovin
						Debug.Log("++++++ Ads Condition 2 ++++++++++");
						// Only ALEnabled positive: AppLovin first, AdMob as the fallback.
						if(showApplovinAds()){
						}else{
							ShowAdMobInterstitial();
						}
					}else if(PlayerPrefs.GetInt(SharedPreferences.LBEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.CBEnabled)==0 && PlayerPrefs.GetInt(SharedPreferences.ALEnabled)==0){
						//Admob
						Debug.Log("++++++ Ads Condition 3 ++++++++++");							
						// Only LBEnabled positive: AdMob first, Chartboost as the fallback.
						if(ShowAdMobInterstitial()){
						}else{
							showChartboostAds();
						}
					}else if(PlayerPrefs.GetInt(SharedPreferences.CBEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.ALEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.LBEnabled)==0){
						//CBA & AL
						Debug.Log("++++++ Ads Condition 4 ++++++++++");
						// Random.Range with int arguments excludes the upper bound, so this yields
						// 0 or 1 with equal chance; either network may go first, and the other
						// serves as the fallback.
						variableChanger = UnityEngine.Random.Range (0, 2);
						if(variableChanger==0){
							Debug.Log("++++++ Ads Condition 4i ++++++++++");
							if(showChartboostAds()){
							}else{
								showApplovinAds();	
							}
						}else if(variableChanger==1){
							Debug.Log("++++++ Ads Condition 4ii ++++++++++");
							if(showApplovinAds()){
							}else{
								showChartboostAds();
							}
						}
					}else if(PlayerPrefs.GetInt(SharedPreferences.CBEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.LBEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.ALEnabled)==0){
						//CBA & LBA
						Debug.Log("++++++ Ads Condition 5 ++++++++++");
						variableChanger = UnityEngine.Random.Range (0, 2);
						if(variableChanger==0){
							Debug.Log("++++++ Ads Condition 5i ++++++++++");
							if(showChartboostAds()){
							}else{
								ShowAdMobInterstitial();
							}
						}else if(variableChanger==1){
							Debug.Log("++++++ Ads Condition 5ii ++++++++++");
							if(ShowAdMobInterstitial()){
							}else{
								showChartboostAds();	
							}
						}
					}else if(PlayerPrefs.GetInt(SharedPreferences.ALEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.CBEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.LBEnabled)==0){
						//AL & CBA
						Debug.Log("++++++ Ads Condition 6 ++++++++++");
						variableChanger = UnityEngine.Random.Range (0, 2);
						if(variableChanger==0){
							Debug.Log("++++++ Ads Condition 6i ++++++++++");
							if(showApplovinAds()){
							}else{
								showChartboostAds();
							}
						}else if(variableChanger==1){
							Debug.Log("++++++ Ads Condition 6ii ++++++++++");
							if(showChartboostAds()){
							}else{
								showApplovinAds();	
							}
						}
					}else if(PlayerPrefs.GetInt(SharedPreferences.ALEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.LBEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.CBEnabled)==0){
						//AL & LBA
						Debug.Log("++++++ Ads Condition 7 ++++++++++");
						variableChanger = UnityEngine.Random.Range (0, 2);
						if(variableChanger==0){
							Debug.Log("++++++ Ads Condition 7i ++++++++++");
							if(showApplovinAds()){
							}else{
								ShowAdMobInterstitial();
							}
						}else if(variableChanger==1){
							Debug.Log("++++++ Ads Condition 7ii ++++++++++");
							if(ShowAdMobInterstitial()){
							}else{
								showApplovinAds();	
							}
						}
					}else if(PlayerPrefs.GetInt(SharedPreferences.LBEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.CBEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.ALEnabled)==0){
						//LBA & CBA
						Debug.Log("++++++ Ads Condition 8 ++++++++++");
						variableChanger = UnityEngine.Random.Range (0, 2);
						if(variableChanger==0){
							Debug.Log("++++++ Ads Condition 8i ++++++++++");
							if(ShowAdMobInterstitial()){
							}else{
								showChartboostAds();
							}
						}else if(variableChanger==1){
							Debug.Log("++++++ Ads Condition 8ii ++++++++++");
							if(showChartboostAds()){
							}else{
								ShowAdMobInterstitial();	
							}
						}
					}else if(PlayerPrefs.GetInt(SharedPreferences.LBEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.ALEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.CBEnabled)==0){
						//LBA & AL
						Debug.Log("++++++ Ads Condition 9 ++++++++++");
						variableChanger = UnityEngine.Random.Range (0, 2);
						if(variableChanger==0){
							Debug.Log("++++++ Ads Condition 9i ++++++++++");
							if(ShowAdMobInterstitial()){
							}else{
								showApplovinAds();
							}
						}else if(variableChanger==1){
							Debug.Log("++++++ Ads Condition 9ii ++++++++++");
							if(showApplovinAds()){
							}else{
								ShowAdMobInterstitial();	
							}
						}
					}else if(PlayerPrefs.GetInt(SharedPreferences.CBEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.ALEnabled)>0 && PlayerPrefs.GetInt(SharedPreferences.LBEnabled)>0){
						//CBA & AL & LB
						
						Debug.Log("++++++ Ads ELSE IF ++++++++++");
						// With all three flags positive, showThreeAds counts as yes when it
						// contains "YES" in any letter case, so "yes" or "YES_ON" both qualify; a
						// missing key gives "NO".
						string strStaticAdCBA = PlayerPrefs.GetString(SharedPreferences.showThreeAds ,"NO");
						bool showAllAds = strStaticAdCBA.IndexOf("YES", StringComparison.OrdinalIgnoreCase) >= 0;
						if(showAllAds == true){
							Debug.Log("++++++ Ads Condition 10 ++++++++++");
							// Range(0, 3) gives 0, 1 or 2 and rotates which network goes first;
							// each first choice falls back to the next in the order Chartboost,
							// AppLovin, AdMob, then back to Chartboost.
							variableChanger = UnityEngine.Random.Range (0, 3);
							if(variableChanger==0){
								Debug.Log("++++++ Ads Condition 10i ++++++++++");
								if(showChartboostAds()){
								}else{
									showApplovinAds();
								}
							}else if(variableChanger==1){
								Debug.Log("++++++ Ads Condition 10ii ++++++++++");
								if(showApplovinAds()){
								}else{
									ShowAdMobInterstitial();
								}
							}
							else if(variableChanger==2){
								Debug.Log("++++++ Ads Condition 10iii ++++++++++");
								if(ShowAdMobInterstitial()){
								}else{
									showChartboostAds();
								}
							}
						}else{
							Debug.Log("++++++ Ads Condition 11 ++++++++++");
							// adThreeID names the network left out of the random pair: "CB" leaves
							// AppLovin and AdMob, "AL" leaves Chartboost and AdMob, and "LB"
							// leaves Chartboost and AppLovin; any other value shows nothing.
							string strRAdCBA = PlayerPrefs.GetString(SharedPreferences.adThreeID,string.Empty);
							if(strRAdCBA=="CB"){
								Debug.Log("++++++ Ads Condition 11i ++++++++++");
								variableChanger = UnityEngine.Random.Range (0, 2);
								if(variableChanger==0){
									if(showApplovinAds()){
									}else{
										ShowAdMobInterstitial();
									}
								}else if(variableChanger==1){
									if(ShowAdMobInterstitial()){
									}else{
										showApplovinAds();	
									}
								}
							}else if(strRAdCBA=="AL"){
								Debug.Log("++++++ Ads Condition 11ii ++++++++++");
								variableChanger = UnityEngine.Random.Range (0, 2);
								if(variableChanger==0){
									if(showChartboostAds()){
									}else{
										ShowAdMobInterstitial();
									}
								}else if(variableChanger==1){
									if(ShowAdMobInterstitial()){
									}else{
										showChartboostAds();
									}
								}
							}else if(strRAdCBA == "LB"){
								Debug.Log("++++++ Ads Condition 11iii ++++++++++");
								variableChanger = UnityEngine.Random.Range (0, 2);
								if(variableChanger==0){
									Debug.Log ("++++++ AD debug id (i) ++++++++++");
									if(showChartboostAds()){
									}else{
										showApplovinAds();
									}
								}else if(variableChanger==1){
									Debug.Log ("++++++ AD debug id (ii) ++++++++++");
									if(showApplovinAds()){
									}else{
										showChartboostAds();
									}
								}
							}else{
								Debug.Log("++++++ Ads Condition 11iv ++++++++++");
								Debug.Log("incorrect static ad sdk");
							}
						}
					}else{
						Debug.Log("++++++ Ads ELSE Conditionnnnn ++++++++++");
						Debug.Log("static ads disabled from plist file");
					}
					// The counter goes up after every interstitial turn, including turns where no
					// tried network had an ad ready or static ads were off.
					currentAdCounter++;
					PlayerPrefs.SetInt(SharedPreferences.currentGameAdsCounter,currentAdCounter);
				}
			}
		}
	}
	/// <summary>
	/// Both branches call Show with the rewarding callback; the readiness check only changes which
	/// message is logged, and those messages use LogError, so they appear as errors in the console.
	/// </summary>
	public void MoreCoins(){
		Debug.LogError ("^^^ CALLING MORE COINS ^^^");
		ShowOptions showOption = new ShowOptions ();
		showOption.resultCallback = AdCallbackhanler;

		if (Advertisement.isReady ()) {
			Debug.LogError ("- Advertisement.isReady is True ");

			Advertisement.Show (null, showOption);
		} else {
			Debug.LogError ("- Advertisement.isReady is FALSE ");
			Advertisement.Show (null, showOption);
		}
	}

	/// <summary>
	/// Only a Finished result pays out: 50 is added to the saved coinsCount, so 120 becomes 170.
	/// Skipped and Failed only log, and any other result leaves the switch without action.
	/// </summary>
	private void AdCallbackhanler(ShowResult result){
		switch(result){
		case ShowResult.Finished:
			Debug.Log("-- Ad Finished. Rewarding player...");
			int coins = PlayerPrefs.GetInt(SharedPreferences.coinsCount , 0);
			coins = coins +50;
			PlayerPrefs.SetInt(SharedPreferences.coinsCount, coins);
			
			break;
		case ShowResult.Skipped:
			Debug.Log("-- Ad Skipped");
			break;
		case ShowResult.Failed:
			Debug.Log("-- Ad failed");
			break;
			
		}
	}
}
