/*
 * Connects game code to a native Android ad plugin. It shows, hides, checks and preloads ads by
 * passing each enum's integer value and a placement string to static Java methods, and it turns
 * native completion or rejection messages back into one pending callback. A lazily created
 * singleton survives scene loads. Start launches a loop that tries an interstitial every 150
 * seconds, and interstitials triggered by a button are limited to one per 15 seconds. A small
 * lookup also swaps known English UI strings for Chinese ones.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// The integer values cross to Java and are parsed back in OnAdsCompleted, so reordering
    /// members changes what each number means (BANNER 0, VIDEO 1, INTERSTITIAL 2, MREC 3).
    /// </summary>
    public enum eMyAdsTypes
    {
        BANNER = 0,
        VIDEO,
        INTERSTITIAL,
        MREC
    }

    public partial class MyAdsManager : MonoBehaviour
    {
        private void Awake()
        {
            // Dictionary.Add throws on a duplicate key, so each English key may be added only
            // once.
            cnMap.Add("You Got 1000Coins", "恭喜获得1000金币");
            cnMap.Add("Don't hve enough money!!!", "金币不足！");
        }

        public void SetCallback(Action<eMyAdsTypes, bool> val)
        {
            // Replaces any callback still waiting, and only a VIDEO result will ever invoke it.
            callback = val;
        }

        public void Translate(Text text)
        {
            // The flag makes a nested call during a translation return without doing anything.
            if (isProcess)
                return;
            isProcess = true;
            if (cnMap.ContainsKey(text.text))
            {
                text.text = cnMap[text.text];
            }
            else
            {
                // Unmatched texts that look like times, ratios or plain numbers, such as "12:30",
                // "3/5" or "250", are skipped. Other unmatched text is logged only when that
                // preference is above zero.
                if(!text.text.Contains(":") && !text.text.Contains("/") && !int.TryParse(text.text, out _))
                {
                    if (PlayerPrefs.GetInt("xxx", 0) > 0)
                    {
                        Debug.Log("##:"+ text.text);
                    }
                }
            }
            isProcess = false;
        }

        public void ShowAds(eMyAdsTypes adsType, string arg)
        {
            try
            {
                Debug.Log("####################ShowAds, adsType: " + adsType+", "+arg);
                // When nothing is ready, a load is requested for a later attempt and the caller
                // gets an immediate failure, which also clears a waiting video callback.
                if (IsAdsAvailable(adsType, arg) == false)
                {
                    RequestAds(adsType, arg); // caching
                    OnAdsResult(adsType, false);
                    return;
                }
                // The using block releases the Java class reference after each call.
                using (AndroidJavaClass cls = new AndroidJavaClass("com.eldario.infa.u2jgame"))
                    cls.CallStatic("showAds", (int)adsType, arg);
            }
            catch (System.Exception e)
            {
                Debug.Log("##: " + e.Message+", "+e.StackTrace);
                OnAdsResult(adsType, false);
            }
        }
        public void ShowToast(string arg)
        {
            try
            {
                AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.eldario.infa.u2jgame");
                // showToast runs on the Android UI thread through the current activity. The class
                // reference is not disposed here because the delegate uses it later.
                androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity").Call("runOnUiThread", (AndroidJavaRunnable)delegate
                {
                    androidJavaClass.CallStatic("showToast", arg);
                });
            }
            catch (System.Exception e)
            {
                Debug.Log("##: " + e.Message + ", " + e.StackTrace);
            }
        }

        public void HideAds(eMyAdsTypes adsType)
        {
            Debug.Log("####################HideAds, adsType: " + adsType);
            try
            {
                using (AndroidJavaClass cls = new AndroidJavaClass("com.eldario.infa.u2jgame"))
                    cls.CallStatic("hideAds", (int)adsType);
            }
            catch (System.Exception e)
            {
                Debug.Log("##: " + e.Message+", "+e.StackTrace);
                Debug.Log("#No hideAds");
            }
        }

        public bool IsAdsAvailable(eMyAdsTypes adsType, string arg)
        {
            try
            {
                using (AndroidJavaClass cls = new AndroidJavaClass("com.eldario.infa.u2jgame"))
                    return cls.CallStatic<bool>("isAdsAvailable", (int)adsType, arg);
            }
            catch (System.Exception e)
            {
                Debug.Log("##: " + e.Message+", "+e.StackTrace);
                // Any exception, for example running outside Android, is reported as no ad
                // available.
                return false;
            }
        }

        public bool RequestAds(eMyAdsTypes adsType, string arg)
        {
            try
            {
                using (AndroidJavaClass cls = new AndroidJavaClass("com.eldario.infa.u2jgame"))
                    return cls.CallStatic<bool>("requestAds", (int)adsType, arg);
            }
            catch (System.Exception e)
            {
                Debug.Log("##: " + e.Message + ", " + e.StackTrace);
                return false;
            }
        }

        public void OnAdsCompleted(string adsType)
        {
            // Native code reports the enum's integer as text. Non-numeric input is ignored, while
            // a number outside the enum still reaches OnAdsResult and is dropped there unless it
            // equals 1.
            int type = -1;
            if (int.TryParse(adsType, out type) == false)
                return;

            OnAdsResult((eMyAdsTypes)type, true);
        }

        public void OnAdsRejected(string adsType)
        {
            int type = -1;
            if (int.TryParse(adsType, out type) == false)
                return;

            OnAdsResult((eMyAdsTypes)type, false);
        }

        /// <summary>
        /// Only one callback waits at a time, for a rewarded video: it is cleared after its first
        /// video result, and other results are logged and dropped.
        /// </summary>
        public void OnAdsResult(eMyAdsTypes adsType, bool result)
        {
            if (callback != null && adsType == eMyAdsTypes.VIDEO)
            {
                callback(adsType, result);
                callback = null;
            }
            else
            {
                Debug.Log("##RegisterCallback");
            }
        }

        public static MyAdsManager Instance
        {
            get
            {
                // AddComponent runs Awake at once, so the lookup is filled before the new instance
                // is returned.
                if (null == instance)
                {
                    GameObject go = new GameObject("MyAdsManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<MyAdsManager>();
                }
                return instance;
            }
        }

        public void ShowButtonInterstitial()
        {
            // Example: if the last ad was at 100.0 seconds, a press at 110.0 is ignored and a
            // press at 115.0 shows an ad. realtimeSinceStartup keeps counting while timeScale is
            // 0.
            if (Time.realtimeSinceStartup - lastInterstitialTime < 15)
            {
                Debug.Log("#####");
                return;
            }
            lastInterstitialTime = Time.realtimeSinceStartup;
            ShowAds(eMyAdsTypes.INTERSTITIAL, "intervalpannel");
        }


        IEnumerator IntervalAds()
        {
            while (true)
            {
                // The first attempt comes 150 seconds after Start. When no ad is ready, ShowAds
                // only requests a load, and the loop waits for the next cycle.
                yield return new WaitForSeconds(150);
                ShowAds(eMyAdsTypes.INTERSTITIAL, "splashtiming");
            }
        }

        void Start()
        {
            StartCoroutine(IntervalAds());
        }
    }
}
