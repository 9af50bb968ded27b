// Stand-in for the Chartboost ad SDK: caching makes an interstitial ready at its location,
// showing one logs it and uses it up; "more apps" only logs.
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        readonly string name;

        CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public static class Chartboost
    {
        static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static void cacheInterstitial(CBLocation location)
        {
            cached.Add(location);
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return cached.Contains(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            if (cached.Remove(location))
                Debug.Log("Chartboost: interstitial shown at " + location);
            else
                Debug.Log("Chartboost: no interstitial cached at " + location);
        }

        public static void showMoreApps(CBLocation location)
        {
            Debug.Log("Chartboost: more apps shown at " + location);
        }
    }
}
