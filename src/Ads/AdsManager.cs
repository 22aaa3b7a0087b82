/*
 * Gives one lazily created shared ad manager, which is always a UnityAdsManager. It sits behind an
 * abstract call that shows a rewarded ad and passes the ShowResult to a callback.
 */
using System;
using UnityEngine.Advertisements;

namespace Ads
{
    public abstract class AdsManager
    {
        private static AdsManager mInstance;

        public static AdsManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new UnityAdsManager();
                }
                return mInstance;
            }
        }

        public abstract void ShowAdPlacement(Action<ShowResult> callback);
    }
}
