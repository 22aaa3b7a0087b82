/*
 * Tracks, for each monster in the MONSTER data table, whether its handbook entry is locked, how
 * many kills it has and whether its kill bonus was claimed. The constructor loads each value from
 * PlayerPrefs, defaulting to locked, zero kills and unclaimed. Each later change is written
 * straight back under the key prefix plus the monster ID, so memory and PlayerPrefs stay in step.
 * KillMonsterOneTimes counts a kill and unlocks the entry, GetKillBonus claims the bonus once the
 * kill count reaches the table's threshold, and ResetMonsterHandbookData returns every entry to
 * the defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class MonsterHandbookController
    {
        /// <summary>
        /// The four lists are parallel: index i of each list belongs to the monster ID at
        /// mMonsterHandbook[i], in the order the table enumerates.
        /// </summary>
        private List<string> mMonsterHandbook = new List<string>();
        private List<bool> mMonsterHandbookLock = new List<bool>();
        private List<int> mMonsterHandbookKillAmount = new List<int>();
        private List<bool> mMonsterHandbookKillBonus = new List<bool>();

        public MonsterHandbookController()
        {
            foreach (KeyValuePair<string, MONSTER> kv in DataContainer<string, MONSTER>.Instance.Items)
            {
                mMonsterHandbook.Add(kv.Key);
                // Flags are stored as ints; a missing lock key reads as 1, so a monster never
                // killed starts locked.
                mMonsterHandbookLock.Add(PlayerPrefs.GetInt("MonsterLock_" + kv.Key, 1) == 1);
                mMonsterHandbookKillAmount.Add(PlayerPrefs.GetInt("MonsterKillAmount_" + kv.Key, 0));
                mMonsterHandbookKillBonus.Add(PlayerPrefs.GetInt("MonsterKillBonus_" + kv.Key, 0) == 1);
            }
        }

        /// <summary>
        /// These getters hand out the live lists, so edits made through them skip PlayerPrefs.
        /// </summary>
        public List<string> MonsterHandbook { get { return mMonsterHandbook; } }
        public List<bool> MonsterHandbookLock { get { return mMonsterHandbookLock; } }
        public List<int> MonsterHandbookKillAmount { get { return mMonsterHandbookKillAmount; } }
        public List<bool> MonsterHandbookKillBonus { get { return mMonsterHandbookKillBonus; } }

        public void KillMonsterOneTimes(string id)
        {
            // Linear search by ID; an ID not in the table is ignored.
            int i = mMonsterHandbook.IndexOf(id);
            if (i < 0)
            {
                return;
            }
            mMonsterHandbookLock[i] = false;
            mMonsterHandbookKillAmount[i]++;
            PlayerPrefs.SetInt("MonsterLock_" + id, 0);
            PlayerPrefs.SetInt("MonsterKillAmount_" + id, mMonsterHandbookKillAmount[i]);
        }

        public bool GetKillBonus(string id)
        {
            int i = mMonsterHandbook.IndexOf(id);
            // False for an unknown ID, an already claimed bonus, or too few kills; with a
            // threshold of 10, nine kills give false, the tenth kill gives true once, and every
            // later call gives false. The table lookup runs only after IndexOf found the ID.
            if (i < 0 || mMonsterHandbookKillBonus[i] || mMonsterHandbookKillAmount[i] < DataContainer<string, MONSTER>.Instance[id].KillBonusAmount)
            {
                return false;
            }
            mMonsterHandbookKillBonus[i] = true;
            PlayerPrefs.SetInt("MonsterKillBonus_" + id, 1);
            return true;
        }

        public void ResetMonsterHandbookData()
        {
            for (int i = 0; i < mMonsterHandbook.Count; i++)
            {
                mMonsterHandbookLock[i] = true;
                mMonsterHandbookKillAmount[i] = 0;
                mMonsterHandbookKillBonus[i] = false;
                PlayerPrefs.SetInt("MonsterLock_" + mMonsterHandbook[i], 1);
                PlayerPrefs.SetInt("MonsterKillAmount_" + mMonsterHandbook[i], 0);
                PlayerPrefs.SetInt("MonsterKillBonus_" + mMonsterHandbook[i], 0);
            }
        }
    }
}
