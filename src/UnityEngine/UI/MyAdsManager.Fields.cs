/*
 * Private fields of the ad manager: its instance, the text map, a pending callback, a busy flag,
 * and the last interstitial time.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public partial class MyAdsManager
    {
        private static MyAdsManager instance;

        //英文文本對應的中文
        private Dictionary<string, string> cnMap = new Dictionary<string, string>();
        private Action<eMyAdsTypes, bool> callback;
        private bool isProcess;
        private float lastInterstitialTime;
    }
}
