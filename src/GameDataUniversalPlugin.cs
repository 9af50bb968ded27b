/// <summary>
/// Build settings shared by the ad networks: their ids and whether this is the pro (ad-free)
/// version. Created on first use.
/// </summary>
public class GameDataUniversalPlugin {

	private static GameDataUniversalPlugin instance;

	public static GameDataUniversalPlugin Instance {
		get {
			if (instance == null) {
				instance = new GameDataUniversalPlugin ();
			}
			return instance;
		}
	}

	public string unityAdID = "unity-ads-game-id";
	public string adMobId = "admob-interstitial-unit-id";
	public string leadBoltSDKKey = "leadbolt-sdk-key";
	public bool isProVersion = false;
}
