// Stand-in for the Leadbolt AppTracker ad SDK (Android): caching a placement makes it ready and
// raises onModuleCachedEvent; loading (showing) a ready one raises onModuleLoadedEvent, logs,
// uses it up and raises onModuleClosedEvent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AppTrackerUnitySDK
{
    public static class AppTrackerAndroid
    {
        static readonly HashSet<string> cached = new HashSet<string>();

        public static event Action<string> onModuleLoadedEvent;
        public static event Action<string> onModuleClosedEvent;
        public static event Action<string> onModuleCachedEvent;
#pragma warning disable CS0067 // never raised here: no ad fails and no video is played to its end
        public static event Action<string, string, bool> onModuleFailedEvent;
        public static event Action<bool> onMediaFinishedEvent;
#pragma warning restore CS0067

        public static void startSession(string key)
        {
        }

        public static void loadModuleToCache(string placement)
        {
            cached.Add(placement);
            onModuleCachedEvent?.Invoke(placement);
        }

        public static bool isAdReady(string placement)
        {
            return cached.Contains(placement);
        }

        public static void loadModule(string placement)
        {
            cached.Remove(placement);
            onModuleLoadedEvent?.Invoke(placement);
            Debug.Log("AppTracker: " + placement + " ad shown");
            onModuleClosedEvent?.Invoke(placement);
        }
    }
}
