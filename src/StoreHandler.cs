/*
 * Runs the game side of purchasing. BuyItem starts a Soomla purchase for a numbered button, the
 * EventHandler callbacks record the outcome in the static fields here, and Update applies the
 * reward to PlayerPrefs on the next frame. Start must run first, so that the event subscriptions
 * exist and the store is initialized with MyAssets. The flags are cleared before each reward is
 * applied, so later frames do not repeat it.
 */
using UnityEngine;
using Soomla.Store;

public class StoreHandler : MonoBehaviour
{
    /// <summary>
    /// DEFAULT is the idle value. UpdateInApStatus has no case for it, so it grants nothing.
    /// </summary>
    public enum InAppID
    {
        COINS1500,
        COINS5000,
        COINS10000,
        DIAMONDS10,
        DIAMONDS25,
        DIAMONDS50,
        NOADS,
        SPECIALOFFER,
        DEFAULT
    }

    /// <summary>
    /// Holds the instance created in Start. Nothing here calls it, because its work happens through
    /// the StoreEvents subscriptions.
    /// </summary>
    EventHandler eventHandler;

    /// <summary>
    /// Written by EventHandler, then read and cleared by Update. Being static, they can be reached
    /// from the handlers without a reference to this component.
    /// </summary>
    public static bool isPurchased;
    public static bool isTransactionRestored;
    public static InAppID inAppID;

	void Awake () {
		
	}


	/// <summary>
	/// The handler is created before Initialize, so any event raised during initialization already
	/// has subscribers. The Initialized check skips initialization when the store is already set
	/// up.
	/// </summary>
	void Start () {
        eventHandler = new EventHandler();
        if (!SoomlaStore.Initialized) {
			// don't forget to check MyAssets.cs for any product you need
			SoomlaStore.Initialize(new MyAssets());
		}

        isPurchased = false;
        inAppID = InAppID.DEFAULT;
    }

    void Update ()
    {
        // Checked every frame. Both flags are cleared before the reward is applied, so it runs
        // once per set. A successful restore on its own reaches UpdateInApStatus with inAppID
        // DEFAULT, which changes nothing.
        if(isPurchased || isTransactionRestored)
        {
            isPurchased = false;
            isTransactionRestored = false;
            UpdateInApStatus();
        }
	}

    /// <summary>
    /// Reads the stored total, adds the reward for inAppID, writes the total back, then returns
    /// inAppID to DEFAULT. Example: a coinsCount of 200 with COINS1500 becomes 1700. The sums use
    /// unchecked int arithmetic, so a total near int.MaxValue would wrap.
    /// </summary>
    private void UpdateInApStatus()
    {
        int count = 0;
        switch(inAppID)
        {
            case InAppID.COINS1500:
                count = PlayerPrefs.GetInt(SharedPreferences.coinsCount, 0);
                count += 1500;
                PlayerPrefs.SetInt(SharedPreferences.coinsCount, count);
                break;
            case InAppID.COINS5000:
                count = PlayerPrefs.GetInt(SharedPreferences.coinsCount, 0);
                count += 5000;
                PlayerPrefs.SetInt(SharedPreferences.coinsCount, count);
                break;
            case InAppID.COINS10000:
                count = PlayerPrefs.GetInt(SharedPreferences.coinsCount, 0);
                count += 10000;
                PlayerPrefs.SetInt(SharedPreferences.coinsCount, count);
                break;
            case InAppID.DIAMONDS10:
                count = PlayerPrefs.GetInt(SharedPreferences.diamondsCount, 0);
                count += 10;
                PlayerPrefs.SetInt(SharedPreferences.diamondsCount, count);
                break;
            case InAppID.DIAMONDS25:
                count = PlayerPrefs.GetInt(SharedPreferences.diamondsCount, 0);
                count += 25;
                PlayerPrefs.SetInt(SharedPreferences.diamondsCount, count);
                break;
            case InAppID.DIAMONDS50:
                count = PlayerPrefs.GetInt(SharedPreferences.diamondsCount, 0);
                count += 50;
                PlayerPrefs.SetInt(SharedPreferences.diamondsCount, count);
                break;
            case InAppID.NOADS:
                Debug.LogError("*!*!**NO ADS Purchased Successfully **!*!*");
                // No-ads is stored as the string "true" rather than as a number, so code reading
                // this key must compare strings.
                PlayerPrefs.SetString(SharedPreferences.removeAds, "true");
                break;
            // Grants the COINS1500 and DIAMONDS10 amounts plus no-ads together. Example: coins 200
            // and diamonds 5 become 1700 and 15.
            case InAppID.SPECIALOFFER:
                Debug.Log("!!**--HERE IN SPECIAL OFFER--**!!");
                count = PlayerPrefs.GetInt(SharedPreferences.coinsCount, 0);
                count += 1500;
                PlayerPrefs.SetInt(SharedPreferences.coinsCount, count);
                Debug.Log("!!**--PROCESSING SPECIAL OFFER--**!!");
                count = PlayerPrefs.GetInt(SharedPreferences.diamondsCount, 0);
                count += 10;
                PlayerPrefs.SetInt(SharedPreferences.diamondsCount, count);
                PlayerPrefs.SetString(SharedPreferences.removeAds, "true");
                break;
        }

        inAppID = InAppID.DEFAULT;
    }

    /// <summary>
    /// itemID is 1-based and follows the enum order, with 1 for COINS1500 through 8 for
    /// SPECIALOFFER; any other value does nothing. This only starts the purchase, and the reward
    /// arrives later through onItemPurchased and Update.
    /// </summary>
    public void BuyItem(int itemID)
    {
        switch (itemID)
        {
            case 1:
                Debug.Log("**** " + MyAssets.COINS1500.Name + "'s button clicked");
                // BuyItem is called only when CanAfford returns true; otherwise the click is just
                // logged. The other cases repeat this with their own id.
                if (StoreInventory.CanAfford(MyAssets.coins1500_ID))
                {
                    Debug.Log(MyAssets.COINS1500.Name + " purchase in progress");
                    StoreInventory.BuyItem(MyAssets.coins1500_ID);
                }
                else
                {
                    Debug.Log("Can not afford.");
                }
                break;
            case 2:
                Debug.Log("**** " + MyAssets.COINS5000.Name + "'s button clicked");
                if (StoreInventory.CanAfford(MyAssets.coins5000_ID))
                {
                    Debug.Log(MyAssets.COINS5000.Name + " purchase in progress");
                    StoreInventory.BuyItem(MyAssets.coins5000_ID);
                }
                else
                {
                    Debug.Log("Can not afford.");
                }
                break;
            case 3:
                Debug.Log("**** " + MyAssets.COINS10000.Name + "'s button clicked");
                if (StoreInventory.CanAfford(MyAssets.coins10000_ID))
                {
                    Debug.Log(MyAssets.COINS10000.Name + " purchase in progress");
                    StoreInventory.BuyItem(MyAssets.coins10000_ID);
                }
                else
                {
                    Debug.Log("Can not afford.");
                }
                break;
            case 4:
                Debug.Log("**** " + MyAssets.DIAMONDS10.Name + "'s button clicked");
                if (StoreInventory.CanAfford(MyAssets.diamonds10_ID))
                {
                    Debug.Log(MyAssets.DIAMONDS10.Name + " purchase in progress");
                    StoreInventory.BuyItem(MyAssets.diamonds10_ID);
                }
                else
                {
                    Debug.Log("Can not afford.");
                }
                break;
            case 5:
                Debug.Log("**** " + MyAssets.DIAMONDS25.Name + "'s button clicked");
                if (StoreInventory.CanAfford(MyAssets.diamonds25_ID))
                {
                    Debug.Log(MyAssets.DIAMONDS25.Name + " purchase in progress");
                    StoreInventory.BuyItem(MyAssets.diamonds25_ID);
                }
                else
                {
                    Debug.Log("Can not afford.");
                }
                break;
            case 6:
                Debug.Log("**** " + MyAssets.DIAMONDS50.Name + "'s button clicked");
                if (StoreInventory.CanAfford(MyAssets.diamonds50_ID))
                {
                    Debug.Log(MyAssets.DIAMONDS50.Name + " purchase in progress");
                    StoreInventory.BuyItem(MyAssets.diamonds50_ID);
                }
                else
                {
                    Debug.Log("Can not afford.");
                }
                break;
            case 7:
                Debug.Log("**** " + MyAssets.NOADS.Name + "'s button clicked");
                if (StoreInventory.CanAfford(MyAssets.noAds_ID))
                {
                    Debug.Log(MyAssets.NOADS.Name + " purchase in progress");
                    StoreInventory.BuyItem(MyAssets.noAds_ID);
                }
                else
                {
                    Debug.Log("Can not afford.");
                }
                break;
            case 8:
                Debug.Log("**** " + MyAssets.SPECIALOFFER.Name + "'s button clicked");
                if (StoreInventory.CanAfford(MyAssets.specialOffer_ID))
                {
                    Debug.Log(MyAssets.SPECIALOFFER.Name + " purchase in progress");
                    StoreInventory.BuyItem(MyAssets.specialOffer_ID);
                }
                else
                {
                    Debug.Log("Can not afford.");
                }
                break;
        }
    }

    /// <summary>
    /// Logs the store's already-restored status, then asks it to restore. Completion comes through
    /// onRestoreTransactionsFinished, which sets isTransactionRestored.
    /// </summary>
    public void RestoreTransaction()
    {
        Debug.Log("Restore status: " + SoomlaStore.TransactionsAlreadyRestored());
        SoomlaStore.RestoreTransactions();
    }

}
