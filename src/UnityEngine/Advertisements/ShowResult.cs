using UnityEngine;

namespace UnityEngine.Advertisements
{
    // Summmary:
    //     Describes the result of the ad.
    public enum ShowResult
    {
        // Summary:
        //     The ad failed.
        Failed = 0,
        //
        // Summary:
        //     The person skipped the ad.
        Skipped = 1,
        //
        // Summary:
        //     The person watched the entire ad, and should receive a reward.
        Finished = 2
    }
}
