/*
 * Runs the start-menu scene. On start it resets several PlayerPrefs progress and tutorial flags,
 * looks up the two panels under the canvas, and opens the store right away if the "ShowStore" pref
 * is "YES". Each frame it opens the quit pop-up on Escape, shows ads unless they were removed, and
 * keeps the more-games button in step with the canRate pref. Button handlers first play a click
 * sound at the effects volume stored in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class GameStartController : MonoBehaviour {


	public Canvas canvas;
	private GameObject gameStartUI;
	private GameObject storePopUp;
	public GameObject moreGamesBtn;
	public GameObject quitPopUp;
	public AudioClip ButtonPressed;


	private AudioSource audio;
	private bool quitpressed;

	// Use this for initialization
	void Start () {
		// If either child name is missing, FindChild returns null and the .gameObject access
		// throws.
		gameStartUI = canvas.transform.FindChild ("GameStartUI").gameObject;
		storePopUp = canvas.transform.FindChild ("StorePopUp").gameObject;

		PlayerPrefs.SetString (SharedPreferences.levels1stOrder, "YES");

		PlayerPrefs.SetInt (SharedPreferences.latestUnlockedRestaurant, 4);
		PlayerPrefs.SetString (SharedPreferences.isRestaurant0Unlocked, "yes");
		
		PlayerPrefs.SetInt (SharedPreferences.upgradeFrom, 0);
		
		PlayerPrefs.SetString("UGTutorialEnabled","false");
		PlayerPrefs.SetString ("kitchenUGTut", "false");

		audio = GetComponent<AudioSource> ();

		// This must run after audio is assigned, because StoreButton plays the click sound; it
		// also sets the flag back to "NO" so the store opens once per request.
		if (PlayerPrefs.GetString ("ShowStore", "NO") == "YES") {
			StoreButton();		
		}

		quitpressed = false;
	}

	void Update() {
		// GetKey is true on every frame the key is held, so quitpressed stops the pop-up and the
		// ads from firing repeatedly until QuitButton clears it.
		if (Input.GetKey (KeyCode.Escape) && !quitpressed) {
			quitpressed = true;
			quitPopUp.SetActive(true);
			if(PlayerPrefs.GetString (SharedPreferences.removeAds, "false")!="true"){
				GetComponent<AdManager>().ShowAds();
			}
		}

		// When canRate is unset, GetString returns an empty string, so the button stays hidden.
		if (moreGamesBtn.activeInHierarchy && PlayerPrefs.GetString (SharedPreferences.canRate) != "YES") {
			moreGamesBtn.SetActive(false);
		}
		if (!moreGamesBtn.activeInHierarchy && PlayerPrefs.GetString (SharedPreferences.canRate) == "YES") {
			moreGamesBtn.SetActive(true);
		}
	}

	public void PlayGameButton() {
		playButtonSound ();
		StartCoroutine(playGame());
	}

	public void MoreGamesButton() {
		playButtonSound ();
		ChartboostSDK.Chartboost.showMoreApps(ChartboostSDK.CBLocation.Default);
	}
	
	public void StoreButton() {
		playButtonSound ();
		PlayerPrefs.SetString ("ShowStore", "NO");
		gameStartUI.SetActive (false);
		storePopUp.SetActive (true);
	}

	// Close Shop
	public void StoreCloseButton(){
		playButtonSound ();
		storePopUp.SetActive (false);
		gameStartUI.SetActive (true);
	}

	private void playButtonSound(){
		if(PlayerPrefs.GetFloat(SharedPreferences.effectsVolumn, 1)!=0 ){
			audio.PlayOneShot(ButtonPressed, PlayerPrefs.GetFloat(SharedPreferences.effectsVolumn, 1));
		}
	}

	IEnumerator playGame(){
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel("RestaurantsLayer");
	}

	/// <summary>
	/// Any value other than "yes" only closes the pop-up, and every path clears quitpressed so
	/// Escape works again.
	/// </summary>
	public void QuitButton(string val){
		if (val == "yes") {
			Debug.LogError("Quit");
			Application.Quit();
			quitPopUp.SetActive(false);
		} else if (val == "no") {
			quitPopUp.SetActive(false);
		} else {
			quitPopUp.SetActive(false);
		}
		quitpressed = false;
	}
}
