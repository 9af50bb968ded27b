/*
 * Connects Soomla store events to the game by adding one handler per StoreEvents event when an
 * instance is constructed. Most handlers only log or do nothing. onItemPurchased and
 * onRestoreTransactionsFinished write the static flags and the pending item on StoreHandler. No
 * handler changes player balances itself: the store raises an event, a handler sets the flags, and
 * the next StoreHandler.Update applies the reward.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla;
using Soomla.Store;


public class EventHandler : MonoBehaviour
{
    /// <summary>
    /// Each new instance adds another copy of every handler to the static StoreEvents delegates;
    /// StoreHandler.Start creates one instance.
    /// </summary>
    public EventHandler()
	{
        StoreEvents.OnMarketPurchase += onMarketPurchase;
        StoreEvents.OnMarketRefund += onMarketRefund;
        StoreEvents.OnItemPurchased += onItemPurchased;
        StoreEvents.OnGoodEquipped += onGoodEquipped;
        StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
        StoreEvents.OnGoodUpgrade += onGoodUpgrade;
        StoreEvents.OnBillingSupported += onBillingSupported;
        StoreEvents.OnBillingNotSupported += onBillingNotSupported;
        StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
        StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
        StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
        StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
        StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
        StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
        StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
        StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
    }

    /// <summary>
    /// Only logs the numeric code; the StoreHandler flags are left as they are, so nothing is
    /// granted or reset.
    /// </summary>
    public void onUnexpectedStoreError(int errorCode) {
        SoomlaUtils.LogError("ExampleEventHandler", "error with code: " + errorCode);
    }

    public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
        Debug.Log("market purchase end for: " + pvi.Name);
    }

    public void onMarketRefund(PurchasableVirtualItem pvi) {
        Debug.Log("Market Refund.");
    }

    /// <summary>
    /// isPurchased is set before inAppID, and StoreHandler.Update reads both on its next frame. An
    /// item id matching none of the MyAssets strings leaves inAppID unchanged, which after
    /// StoreHandler's reset is DEFAULT, so nothing is granted.
    /// </summary>
    public void onItemPurchased(PurchasableVirtualItem pvi, string payload) {
        StoreHandler.isPurchased = true;
        if (pvi.ItemId == MyAssets.coins1500_ID)
        {
            StoreHandler.inAppID = StoreHandler.InAppID.COINS1500;
        }
        else if (pvi.ItemId == MyAssets.coins5000_ID)
        {
            StoreHandler.inAppID = StoreHandler.InAppID.COINS5000;
        }
        else if (pvi.ItemId == MyAssets.coins10000_ID)
        {
            StoreHandler.inAppID = StoreHandler.InAppID.COINS10000;
        }
        else if (pvi.ItemId == MyAssets.diamonds10_ID)
        {
            StoreHandler.inAppID = StoreHandler.InAppID.DIAMONDS10;
        }
        else if (pvi.ItemId == MyAssets.diamonds25_ID)
        {
            StoreHandler.inAppID = StoreHandler.InAppID.DIAMONDS25;
        }
        else if (pvi.ItemId == MyAssets.diamonds50_ID)
        {
            StoreHandler.inAppID = StoreHandler.InAppID.DIAMONDS50;
        }
        else if (pvi.ItemId == MyAssets.noAds_ID)
        {
            StoreHandler.inAppID = StoreHandler.InAppID.NOADS;
        }
        else if(pvi.ItemId == MyAssets.specialOffer_ID)
        {
            StoreHandler.inAppID = StoreHandler.InAppID.SPECIALOFFER;
        }
        Debug.Log(pvi.Name + " purchased.");
    }

    /// <summary>
    /// The equip, upgrade, billing and balance handlers are subscribed but empty; coins and
    /// diamonds are counted in PlayerPrefs by StoreHandler instead.
    /// </summary>
    public void onGoodEquipped(EquippableVG good) {
    }

    public void onGoodUnequipped(EquippableVG good) {
    }

    public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade) {
    }

    public void onBillingSupported() {
    }

    public void onBillingNotSupported() {
    }

    public void onMarketPurchaseStarted(PurchasableVirtualItem pvi) {
        Debug.Log("market purchase started for: " + pvi.Name);

    }

    public void onItemPurchaseStarted(PurchasableVirtualItem pvi) {
        Debug.Log(pvi.Name + "'s purchase started.");

    }

    /// <summary>
    /// A cancelled purchase leaves isPurchased false, so no reward is applied.
    /// </summary>
    public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) {
        Debug.Log("Market purchased cancelled.");
    }

    public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) {
    }

    public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded) {
    }

    public void onRestoreTransactionsStarted() {
        Debug.Log("Restore Started.");
    }

    /// <summary>
    /// success is copied even when false, and StoreHandler.Update acts only on true. It then
    /// applies whatever inAppID holds, which is DEFAULT unless a purchase is still pending.
    /// </summary>
    public void onRestoreTransactionsFinished(bool success) {
        Debug.Log("Restore Ended.");
        StoreHandler.isTransactionRestored = success;
    }

    public void onSoomlaStoreInitialized() {
    }
}
