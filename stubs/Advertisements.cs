// Stand-in for the Unity Ads video service: Initialize makes one ad ready, showing it reports
// Finished and uses it up; showing with no ad ready reports Failed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool ready;

        public static bool isSupported => true;

        public static void Initialize(string gameId, bool testMode)
        {
            ready = true;
        }

        public static bool IsReady()
        {
            return ready;
        }

        public static bool isReady()
        {
            return ready;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = ready ? ShowResult.Finished : ShowResult.Failed;
            if (ready)
                Debug.Log("Unity Ads: video shown");
            ready = false;
            options.resultCallback(result);
        }
    }
}
