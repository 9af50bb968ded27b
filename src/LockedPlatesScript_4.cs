/*
 * Each frame, reads two saved unlock counts for the selected restaurant, one for main-ingredient
 * plates and one for bowls, and unlocks that many slots of each kind. For each unlocked slot, this
 * object hides itself if its name marks it as that slot's lock overlay. The slot's empty
 * placeholder is then shown or hidden against its ready object. Several instances can share the
 * same fields, and which lock an instance removes depends only on its GameObject name.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockedPlatesScript_4 : MonoBehaviour
{
	/// <summary>
	/// Placeholders for unlocked slots that hold nothing. P1 to P3 are main-ingredient slots and P4
	/// to P6 are bowl slots, each paired with the ready object of the same number.
	/// </summary>
	public GameObject emptyP1;
	public GameObject emptyP2;
	public GameObject emptyP3;
	public GameObject emptyP4;
	public GameObject emptyP5;
	public GameObject emptyP6;
	/// <summary>
	/// When one of these is active, its matching empty placeholder is kept hidden.
	/// </summary>
	public GameObject readyP1;
	public GameObject readyP2;
	public GameObject readyP3;
	public GameObject readyP4;
	public GameObject readyP5;
	public GameObject readyP6;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Column 0 of the restaurant's row holds the save key for main slots and column 1 the key
		// for bowls. A missing key reads as 1, so with nothing saved one slot of each kind is
		// unlocked.
		int maxM = PlayerPrefs.GetInt( SharedPreferences.mainIngredientsMaxCounts[MapController.selectedRestaurant,0], 1);
		int maxB = PlayerPrefs.GetInt( SharedPreferences.mainIngredientsMaxCounts[MapController.selectedRestaurant,1], 1);
		// A count other than 1, 2 or 3 matches no branch, and nothing changes for main slots. Each
		// higher count repeats the lower slots and adds one more.
		if (maxM == 1) {
			if (this.gameObject.name == "LockedMat1" && this.gameObject.active) {
				this.gameObject.SetActive(false);
			}
			// Together with the next check, this leaves the empty placeholder active exactly when
			// the ready object is inactive. With both inactive it is shown; with both active it is
			// hidden.
			if (!emptyP1.active && !readyP1.active) {
				emptyP1.SetActive (true);
			}
			if (emptyP1.active && readyP1.active) {
				emptyP1.SetActive (false);
			}
		} else if (maxM == 2) {
			if (this.gameObject.name == "LockedMat1" && this.gameObject.active) {
				this.gameObject.SetActive(false);
			}
			if (!emptyP1.active && !readyP1.active) {
				emptyP1.SetActive (true);
			}
			if (emptyP1.active && readyP1.active) {
				emptyP1.SetActive (false);
			}
			if (this.gameObject.name == "LockedMat2" && this.gameObject.active) {
				this.gameObject.SetActive(false);
			}
			if (!emptyP2.active && !readyP2.active) {
				emptyP2.SetActive (true);
			}
			if (emptyP2.active && readyP2.active) {
				emptyP2.SetActive (false);
			}
		} else if (maxM == 3) {
			if (this.gameObject.name == "LockedMat1" && this.gameObject.active) {
				this.gameObject.SetActive(false);
			}
			if (!emptyP1.active && !readyP1.active) {
				emptyP1.SetActive (true);
			}
			if (emptyP1.active && readyP1.active) {
				emptyP1.SetActive (false);
			}
			if (this.gameObject.name == "LockedMat2" && this.gameObject.active) {
				this.gameObject.SetActive(false);
			}
			if (!emptyP2.active && !readyP2.active) {
				emptyP2.SetActive (true);
			}
			if (emptyP2.active && readyP2.active) {
				emptyP2.SetActive (false);
			}
			if (this.gameObject.name == "LockedMat3" && this.gameObject.active) {
				this.gameObject.SetActive(false);
			}
			if (!emptyP3.active && !readyP3.active) {
				emptyP3.SetActive (true);
			}
			if (emptyP3.active && readyP3.active) {
				emptyP3.SetActive (false);
			}
		}
        // Bowl slots follow the main-slot branches but use P4 to P6 and the LockedBowl names, and
        // are evaluated independently of maxM.
        if (maxB == 1)
        {
			if (this.gameObject.name == "LockedBowl1" && this.gameObject.active) {
				this.gameObject.SetActive(false);
			}
			if (!emptyP4.active && !readyP4.active) {
				emptyP4.SetActive (true);
			}
			if (emptyP4.active && readyP4.active) {
				emptyP4.SetActive (false);
			}
        }else if (maxB == 2)
        {
			if (this.gameObject.name == "LockedBowl1" && this.gameObject.active) {
				this.gameObject.SetActive(false);
			}
			if (!emptyP4.active && !readyP4.active) {
				emptyP4.SetActive (true);
			}
			if (emptyP4.active && readyP4.active) {
				emptyP4.SetActive (false);
			}
			if (this.gameObject.name == "LockedBowl2" && this.gameObject.active) {
				this.gameObject.SetActive(false);
			}
			if (!emptyP5.active && !readyP5.active) {
				emptyP5.SetActive (true);
			}
			if (emptyP5.active && readyP5.active) {
				emptyP5.SetActive (false);
			}
        }else if(maxB == 3)
        {
			if (this.gameObject.name == "LockedBowl1" && this.gameObject.active) {
				this.gameObject.SetActive(false);
			}
			if (!emptyP4.active && !readyP4.active) {
				emptyP4.SetActive (true);
			}
			if (emptyP4.active && readyP4.active) {
				emptyP4.SetActive (false);
			}
			if (this.gameObject.name == "LockedBowl2" && this.gameObject.active) {
				this.gameObject.SetActive(false);
			}
			if (!emptyP5.active && !readyP5.active) {
				emptyP5.SetActive (true);
			}
			if (emptyP5.active && readyP5.active) {
				emptyP5.SetActive (false);
			}
			// With maxB at 3, an instance named LockedBowl3 hides here, which clears the last bowl
			// lock.
			if (this.gameObject.name == "LockedBowl3" && this.gameObject.active) {
				this.gameObject.SetActive(false);
			}
			if (!emptyP6.active && !readyP6.active) {
				emptyP6.SetActive (true);
			}
			if (emptyP6.active && readyP6.active) {
				emptyP6.SetActive (false);
			}
        }
	}
}
