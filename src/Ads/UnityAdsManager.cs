using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Ads
{
    // Unity Ads is not part of the build: an ad is always ready, shows nothing and is reported as watched to the end.
    public class UnityAdsManager : AdsManager
    {
        public static string zoneId = "rewardedVideo";

        public bool CanShow
        {
            get { return !string.IsNullOrEmpty(zoneId); }
        }

        public override void ShowAdPlacement(Action<ShowResult> callback)
        {
            Debug.Log("Ad shown: " + zoneId);
            if (callback != null)
            {
                callback(ShowResult.Finished);
            }
        }
    }
}
