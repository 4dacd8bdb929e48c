// Stand-in for the game's Java ad bridge on Android (com.eldario.infa.u2jgame), reached through
// AndroidJavaClass. requestAds loads an ad of a type; showAds shows a loaded one and answers with
// OnAdsCompleted(type) sent to the "MyAdsManager" object, as the Java side does.
using System.Collections.Generic;
using UnityEngine;

namespace com.eldario.infa
{
    public class u2jgame
    {
        const int Banner = 0;
        public static readonly HashSet<int> loaded = new HashSet<int>();
        public static readonly List<string> shown = new List<string>();
        public static bool bannerVisible;
        public static AndroidJavaObject currentActivity = new AndroidJavaObject(new Activity());

        public static bool requestAds(int type, string arg) { return loaded.Add(type); }
        public static bool isAdsAvailable(int type, string arg) { return loaded.Contains(type); }

        public static void showAds(int type, string arg)
        {
            loaded.Remove(type);
            shown.Add(arg);
            bannerVisible |= type == Banner;
            GameObject.Find("MyAdsManager").SendMessage("OnAdsCompleted", type.ToString());
        }

        public static void hideAds(int type) { bannerVisible &= type != Banner; }
        public static void showToast(string text) { Debug.Log("Toast: " + text); }

        public class Activity
        {
            public void runOnUiThread(AndroidJavaRunnable runnable) { runnable(); }
        }
    }
}
