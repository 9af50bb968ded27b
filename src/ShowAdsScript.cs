using UnityEngine;

public class ShowAdsScript : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
        Debug.Log("^^^ CALLING SHOW ADS ^^^");
		// Needs an AdManager on this same GameObject; ads are requested once, on Start.
		GetComponent<AdManager>().ShowAds();
    }

	// Update is called once per frame
	void Update ()
	{

	}

    public void callMoreCoinsFun()
    {

        Debug.LogError("^^^ CALLING MORE COINS ^^^");
        GetComponent<AdManager>().MoreCoins();
    }
	

}
