// Stand-in for the Google Mobile Ads (AdMob) SDK: LoadAd makes the interstitial loaded and raises
// AdLoaded; Show raises AdOpened, AdClosing and AdClosed, logs, and uses the ad up.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public event System.EventHandler<EventArgs> AdLoaded;
        public event System.EventHandler<EventArgs> AdOpened;
        public event System.EventHandler<EventArgs> AdClosing;
        public event System.EventHandler<EventArgs> AdClosed;
#pragma warning disable CS0067 // never raised here: loading never fails and no ad is clicked
        public event System.EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event System.EventHandler<EventArgs> AdLeftApplication;
#pragma warning restore CS0067

        /// <summary>
        /// LoadAd here ignores the request and raises AdLoaded at once, within the call. The real
        /// SDK loads over the network later and may raise AdFailedToLoad instead.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            AdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            AdOpened?.Invoke(this, EventArgs.Empty);
            Debug.Log("AdMob: interstitial shown for " + adUnitId);
            AdClosing?.Invoke(this, EventArgs.Empty);
            AdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
