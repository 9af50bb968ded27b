// Stand-in for the AppLovin ad SDK: preloading makes an interstitial ready, showing it logs it
// and uses it up.
using UnityEngine;

public static class AppLovin
{
    static bool preloaded;

    public static void InitializeSdk()
    {
    }

    public static void PreloadInterstitial()
    {
        preloaded = true;
    }

    public static bool HasPreloadedInterstitial()
    {
        return preloaded;
    }

    public static void ShowInterstitial()
    {
        Debug.Log(preloaded ? "AppLovin: interstitial shown" : "AppLovin: no interstitial preloaded");
        preloaded = false;
    }
}
