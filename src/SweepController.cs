/*
 * Counts sweep uses kept in PlayerPrefs under "SweepTimes", saved after each change and capped at
 * 999.
 */
using UnityEngine;

namespace BeldeVia
{
    public class SweepController
    {
        private const int MaxSweepTimes = 999;
        private int mSweepTimes;

        public SweepController()
        {
            mSweepTimes = PlayerPrefs.GetInt("SweepTimes", 0);
        }

        public int SweepTimes { get { return mSweepTimes; } }

        public bool AddSweepTimes(int times)
        {
            if (mSweepTimes >= MaxSweepTimes)
            {
                return false;
            }
            // Example: 995 plus 10 gives 999. Once the count is at 999, further adds are refused
            // and return false.
            mSweepTimes = Mathf.Min(mSweepTimes + times, MaxSweepTimes);
            PlayerPrefs.SetInt("SweepTimes", mSweepTimes);
            return true;
        }

        public bool CostSweepTimes(int costtimes)
        {
            // Spending more than is held fails and changes nothing.
            if (mSweepTimes < costtimes)
            {
                return false;
            }
            mSweepTimes -= costtimes;
            PlayerPrefs.SetInt("SweepTimes", mSweepTimes);
            return true;
        }

        public void ResetSweepData()
        {
            mSweepTimes = 0;
            PlayerPrefs.SetInt("SweepTimes", 0);
        }
    }
}
