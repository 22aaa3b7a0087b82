/*
 * Tracks a balance of special coins kept in PlayerPrefs under "SpecialCoin". The balance is loaded
 * once in the constructor and written back after each change, so it survives a restart with no
 * separate save call. Spending fails, leaving the balance unchanged, when there are too few coins.
 * The overdue check scans the shared DiscountBag table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class SpecialStoreController
    {
        private int mSpecialCoin;

        public SpecialStoreController()
        {
            mSpecialCoin = PlayerPrefs.GetInt("SpecialCoin", 0);
        }

        public int SpecialCoin { get { return mSpecialCoin; } }

        public bool AddSpecialCoin(int add)
        {
            mSpecialCoin += add;
            PlayerPrefs.SetInt("SpecialCoin", mSpecialCoin);
            return true;
        }

        public bool CostSpecialCoin(int cost)
        {
            // Example: balance 5 and cost 8 returns false and changes nothing; cost 5 leaves 0.
            if (mSpecialCoin < cost)
            {
                return false;
            }
            mSpecialCoin -= cost;
            PlayerPrefs.SetInt("SpecialCoin", mSpecialCoin);
            return true;
        }

        public void ResetSpecialStore()
        {
            mSpecialCoin = 0;
            PlayerPrefs.SetInt("SpecialCoin", 0);
        }

        // The special store is open while one of its bags (PurchaseType 3) has no fixed period or is within it.
        public bool CheckSpecialStoreIsOverdue()
        {
            foreach (KeyValuePair<uint, DiscountBag> kv in DataContainer<uint, DiscountBag>.Instance.Items)
            {
                DiscountBag bag = kv.Value;
                // A bag with a start time stays open until ContinuousDays after that moment; for 7
                // days it closes exactly a week after the start. DateTime.Parse uses the current
                // culture and throws on text it cannot read.
                if (bag.PurchaseType == 3 && (string.IsNullOrEmpty(bag.DiscountBagStartTime) || GameTimeManager.Instance.Now < DateTime.Parse(bag.DiscountBagStartTime).AddDays(bag.ContinuousDays)))
                {
                    return false;
                }
            }
            // True only when no type-3 bag is still running, which includes the case of having no
            // type-3 bags.
            return true;
        }
    }
}
