// Stand-in for the Soomla in-app billing SDK (store assets, store events, store and inventory).
// It answers unpaid: CanAfford is false and BuyItem buys nothing, unless a test calls
// StoreInventory.SwitchToPaidForTests(true). SoomlaStore.ResetForTests() clears all its state.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla
{
    public static class SoomlaUtils
    {
        public static void LogError(string tag, string message)
        {
            Debug.LogError("SOOMLA " + tag + ": " + message);
        }
    }
}

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    // The price is not kept: nothing is charged here.
    public class PurchaseWithMarket
    {
        public PurchaseWithMarket(string productId, double price)
        {
        }
    }

    public abstract class PurchasableVirtualItem
    {
        /// <summary>
        /// Only the name and item id are kept here; the description and purchase type are dropped,
        /// whereas Soomla's items also expose them.
        /// </summary>
        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseWithMarket purchaseType)
        {
            Name = name;
            ItemId = itemId;
        }

        public string Name { get; }
        public string ItemId { get; }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseWithMarket purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class SingleUseVG : VirtualGood
    {
        public SingleUseVG(string name, string description, string itemId, PurchaseWithMarket purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseWithMarket purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class EquippableVG : VirtualGood
    {
        public EquippableVG(string name, string description, string itemId, PurchaseWithMarket purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class UpgradeVG : VirtualGood
    {
        public UpgradeVG(string name, string description, string itemId, PurchaseWithMarket purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class VirtualCurrency { }
    public class VirtualCurrencyPack { }
    public class VirtualCategory { }

    public static class StoreEvents
    {
        public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static event Action<PurchasableVirtualItem, string> OnItemPurchased;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
        public static event Action OnRestoreTransactionsStarted;
        public static event Action<bool> OnRestoreTransactionsFinished;
        public static event Action OnSoomlaStoreInitialized;
#pragma warning disable CS0067, CS0414 // never raised here: no refunds, equipping, upgrades, balances or errors
        public static event Action<PurchasableVirtualItem> OnMarketRefund;
        public static event Action<EquippableVG> OnGoodEquipped;
        public static event Action<EquippableVG> OnGoodUnEquipped;
        public static event Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
        public static event Action OnBillingSupported;
        public static event Action OnBillingNotSupported;
        public static event Action<PurchasableVirtualItem> OnItemPurchaseStarted;
        public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        public static event Action<VirtualGood, int, int> OnGoodBalanceChanged;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static event Action<int> OnUnexpectedStoreError;
#pragma warning restore CS0067, CS0414

        internal static void RaiseInitialized()
        {
            OnSoomlaStoreInitialized?.Invoke();
        }

        /// <summary>
        /// Both restore events fire at once, within the caller's call and always with success,
        /// where the real store reports the restore asynchronously once the market answers.
        /// </summary>
        internal static void RaiseRestore()
        {
            OnRestoreTransactionsStarted?.Invoke();
            OnRestoreTransactionsFinished?.Invoke(true);
        }

        internal static void RaisePurchase(PurchasableVirtualItem pvi)
        {
            OnMarketPurchaseStarted?.Invoke(pvi);
            // The purchase is reported with an empty payload and an empty extra-info dictionary,
            // not with data from a market.
            OnMarketPurchase?.Invoke(pvi, "", new Dictionary<string, string>());
            OnItemPurchased?.Invoke(pvi, "");
        }

        internal static void RemoveAllHandlers()
        {
            OnMarketPurchase = null; OnItemPurchased = null; OnMarketPurchaseStarted = null;
            OnRestoreTransactionsStarted = null; OnRestoreTransactionsFinished = null;
            OnSoomlaStoreInitialized = null; OnMarketRefund = null; OnGoodEquipped = null;
            OnGoodUnEquipped = null; OnGoodUpgrade = null; OnBillingSupported = null;
            OnBillingNotSupported = null; OnItemPurchaseStarted = null; OnCurrencyBalanceChanged = null;
            OnGoodBalanceChanged = null; OnMarketPurchaseCancelled = null; OnUnexpectedStoreError = null;
        }
    }

    public static class SoomlaStore
    {
        static bool restored;
        internal static VirtualGood[] goods = new VirtualGood[0];

        public static bool Initialized { get; private set; }

        public static void Initialize(IStoreAssets assets)
        {
            goods = assets.GetGoods();
            Initialized = true;
            StoreEvents.RaiseInitialized();
        }

        public static void RestoreTransactions()
        {
            StoreEvents.RaiseRestore();
            restored = true;
        }

        public static bool TransactionsAlreadyRestored()
        {
            return restored;
        }

        // For tests: forgets the assets, the restore, the paid switch and every event handler.
        public static void ResetForTests()
        {
            goods = new VirtualGood[0];
            Initialized = false;
            restored = false;
            StoreInventory.SwitchToPaidForTests(false);
            StoreEvents.RemoveAllHandlers();
        }
    }

    public static class StoreInventory
    {
        static bool paid;

        // For tests only: true makes every purchase succeed as if it were paid.
        public static void SwitchToPaidForTests(bool paid)
        {
            StoreInventory.paid = paid;
        }

        public static bool CanAfford(string itemId)
        {
            return paid;
        }

        public static void BuyItem(string itemId)
        {
            if (!paid)
            {
                Debug.Log("Store: not paid, nothing bought");
                return;
            }
            // Only virtual goods are searched, so a currency pack id is never found here, while
            // the real store can also sell currency packs.
            VirtualGood good = Array.Find(SoomlaStore.goods, g => g.ItemId == itemId);
            // An unknown id is only logged as an error and nothing happens, where Soomla's own
            // BuyItem throws an item-not-found exception.
            if (good == null)
                SoomlaUtils.LogError("StoreInventory", "no item with id " + itemId);
            else
                StoreEvents.RaisePurchase(good);
        }
    }
}
