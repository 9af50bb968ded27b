/*
 * Logs each AdMob interstitial event to the Unity console and changes no state. The handlers have
 * the (sender, args) shape of the ad events, so they can be subscribed directly.
 */
using UnityEngine;

/// <summary>
/// Handlers for the AdMob interstitial events that AdManager subscribes; each one logs.
/// </summary>
public static class AdMobEventHandler {

	public static void HandleAdLoaded (object sender, System.EventArgs args) {
		Debug.Log ("AdMob: interstitial loaded");
	}

	public static void HandleAdFailedToLoad (object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args) {
		// Message carries the failure reason that the ad library reports.
		Debug.Log ("AdMob: interstitial failed to load: " + args.Message);
	}

	public static void HandleAdOpened (object sender, System.EventArgs args) {
		Debug.Log ("AdMob: interstitial opened");
	}

	public static void HandleAdClosing (object sender, System.EventArgs args) {
		Debug.Log ("AdMob: interstitial closing");
	}

	public static void HandleAdClosed (object sender, System.EventArgs args) {
		Debug.Log ("AdMob: interstitial closed");
	}

	public static void HandleAdLeftApplication (object sender, System.EventArgs args) {
		Debug.Log ("AdMob: interstitial left the application");
	}
}
