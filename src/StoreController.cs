/*
 * Drives a store screen: it tracks the selected in-app item, shows that item's description sprite,
 * and hands buy and restore presses to a StoreHandler on the same object after playing a button
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreController : MonoBehaviour
{


	public Canvas canvas;
	private int selectedInApp;
	private GameObject descriptionImage;

	public AudioClip ButtonPressed;
	private AudioSource audioS;

	void Start ()
	{
		audioS = GetComponent <AudioSource> ();
		// This path must match the canvas hierarchy; if any child is missing, the lookup throws
		// before the first UpdateUI call.
		descriptionImage = canvas.transform.FindChild ("StorePopUp").transform.FindChild ("Background").transform.FindChild ("UpgradeDescription-Background").transform.FindChild ("Description-Image").gameObject;
		selectedInApp = 1;
		UpdateUI (selectedInApp);
	}

	private void UpdateUI (int inAppID)
	{
		// Sprites are looked up by item number, so selecting row 3 loads the Resources path
		// GUI/InApps/3.
		descriptionImage.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("GUI/InApps/" + inAppID);
		
	}

	

	public void SelectedRow (int rowNumber)
	{
		selectedInApp = rowNumber;

		UpdateUI(selectedInApp);

	}

	public void BuyButtonPressed ()
	{
		playButtonSound ();
		Debug.Log ("*!*!\tSelectedInApp: " + selectedInApp);
		GetComponent<StoreHandler> ().BuyItem (selectedInApp);
	}

	public void BuyRemoveAds ()
	{
		playButtonSound ();
		Debug.LogError ("*!*!\tREMOVE ADS ");

		GetComponent<StoreHandler> ().BuyItem (7);
	}

	public void CallRestore ()
	{
		playButtonSound ();
		
		Debug.LogError ("*!*!\tRESTORE PURCHASES CLICKED ");
		
		GetComponent<StoreHandler> ().RestoreTransaction ();
		
	}
	private void playButtonSound ()
	{
		
		
		// A saved effects volume of zero skips the sound; otherwise it plays at that volume.
		if (PlayerPrefs.GetFloat (SharedPreferences.effectsVolumn, 1f) != 0) {
			Debug.LogError ("......");
			audioS.PlayOneShot (ButtonPressed, PlayerPrefs.GetFloat (SharedPreferences.effectsVolumn, 1f));
			
			
			
			
		}
		
	}

}
