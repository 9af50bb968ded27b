using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the "PauseManager" object of a restaurant scene: shows the saved coins and diamonds.
/// </summary>
public class PauseManager : MonoBehaviour {

	public Text coins;
	public Text diamonds;

	// Reached by SendMessage after the balances may have changed.
	void UpdateUIScore () {
		coins.text = PlayerPrefs.GetInt (SharedPreferences.coinsCount, 0).ToString ();
		diamonds.text = PlayerPrefs.GetInt (SharedPreferences.diamondsCount, 0).ToString ();
	}
}
