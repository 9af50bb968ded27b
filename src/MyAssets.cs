/*
 * Defines the catalog passed to SoomlaStore.Initialize: eight goods bought through the market, and
 * no currencies, currency packs or categories. Each good uses its product id string both as its
 * item id and as its market product id. EventHandler matches purchases against these same static
 * strings, and StoreHandler passes them to StoreInventory.
 */
using UnityEngine;
using Soomla.Store;

public class MyAssets : IStoreAssets {

	public int GetVersion() {
		return 0;
	}

	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{};
	}

	/// <summary>
	/// The order here does not set BuyItem's numbering; StoreHandler maps buttons 1 to 8 to the ids
	/// itself.
	/// </summary>
	public VirtualGood[] GetGoods() {
		return new VirtualGood[] {COINS1500, COINS5000, COINS10000, DIAMONDS10, DIAMONDS25, DIAMONDS50, NOADS, SPECIALOFFER};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[] {  };
	}

	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{};
	}

    public const string COINS_CURRENCY_ID = "";
    public const string BANANA_CURRENCY_ID = "";


	/// <summary>
	/// Static field initializers run in textual order, so these ids are assigned before the goods
	/// below read them. A good declared above its id would receive null.
	/// </summary>
	public static string coins1500_ID		= "com.velleria.foodvanparking.1500coins";
	public static string coins5000_ID 		= "com.velleria.foodvanparking.5000coins";
	public static string coins10000_ID 		= "com.velleria.foodvanparking.10000coins";
	public static string diamonds10_ID 		= "com.velleria.foodvanparking.10diamonds";
	public static string diamonds25_ID 		= "com.velleria.foodvanparking.25diamonds";
	public static string diamonds50_ID 		= "com.velleria.foodvanparking.50diamonds";
	public static string noAds_ID 			= "com.velleria.foodvanparking.noads";
    public static string specialOffer_ID 	= "com.velleria.foodvanparking.specialoffer";

    /** GOODS **/

    public static VirtualGood COINS1500 = new SingleUseVG(
		"COINS1500", "GET COINS 1500",
		coins1500_ID, new PurchaseWithMarket(coins1500_ID, 0.99));

	public static VirtualGood COINS5000 = new SingleUseVG(
		"COINS5000", "GET COINS 5000",
		coins5000_ID, new PurchaseWithMarket(coins5000_ID, 2.99));

	public static VirtualGood COINS10000 = new SingleUseVG(
		"COINS10000", "GET COINS 10000",
		coins10000_ID, new PurchaseWithMarket(coins10000_ID, 4.99));

	public static VirtualGood DIAMONDS10 = new SingleUseVG(
		"DIAMONDS10", "GET DIAMONDS 10",
		diamonds10_ID, new PurchaseWithMarket(diamonds10_ID, 0.99));

	public static VirtualGood DIAMONDS25 = new SingleUseVG(
		"DIAMONDS25", "GET DIAMONDS 25",
		diamonds25_ID, new PurchaseWithMarket(diamonds25_ID, 2.99));
	
	public static VirtualGood DIAMONDS50 = new SingleUseVG(
		"DIAMONDS50", "GET DIAMONDS 50",
		diamonds50_ID, new PurchaseWithMarket(diamonds50_ID, 4.99));

	/// <summary>
	/// The only LifetimeVG, which is owned once, unlike the SingleUseVG packs that can be bought
	/// again. StoreHandler records it as a PlayerPrefs flag.
	/// </summary>
	public static VirtualGood NOADS = new LifetimeVG(
		"No Ads", "Get no ads for life time",// description
		noAds_ID, new PurchaseWithMarket(noAds_ID, 2.99));

	public static VirtualGood SPECIALOFFER = new SingleUseVG(
		"SPECIALOFFER", "GET SPECIAL OFFER",
		specialOffer_ID, new PurchaseWithMarket(specialOffer_ID, 3.99));


}
