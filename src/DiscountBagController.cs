/*
 * Keeps per-bag discount offer state in PlayerPrefs, under keys made by putting each configured
 * bag id into the format strings at the bottom. The constructor loads each bag's start time and
 * new-unlock flag into caches. RefreshDiscountBagState walks every configured bag and, depending
 * on RepeatPurchase, restarts its sale window, expires it or keeps it, writing PlayerPrefs and the
 * caches together. It then sends an add or remove message for the bag and records the result in
 * DiscountBagState. Purchase checks and PurchaseDiscountBag use only the purchase-record key,
 * which the next refresh reads. A stored start whose date matches the default string counts as
 * never started.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using BeldeVia;
using BeldeVia.Deploy;


namespace BeldeVia
{
    public class DiscountBagController
    {
        /// <summary>
        /// Public key format whose {0} takes a discount bag id.
        /// </summary>
        public static readonly string DiscountIDKey = "DiscountID_{0}";

        /// <summary>
        /// Result of the last refresh, bag id to whether the bag is on offer. It is null after
        /// construction until RefreshDiscountBagState or this setter assigns it. Each refresh
        /// replaces the whole dictionary, so a reference taken earlier keeps the old values.
        /// </summary>
        public Dictionary<uint, bool> DiscountBagState
        {
            get
            {
                return this.mDiscountBagState;
            }
            set
            {
                this.mDiscountBagState = value;
            }
        }
        /// <summary>
        /// Cached window start per bag id, filled for each configured id at construction; refreshes
        /// overwrite an entry only when that bag's window restarts, and DiscountBagIsOverdue reads
        /// it.
        /// </summary>
        public Dictionary<uint, DateTime> DiscountBagStartTime
        {
            get
            {
                return this.mDiscountBagStartTime;
            }
            set
            {
                this.mDiscountBagStartTime = value;
            }
        }

        /// <summary>
        /// Cached new-unlock flag per bag id, mirroring PlayerPrefs: 1 after a window restarts, and
        /// 0 by default, after expiry or after SetDiscountBagNotIsNewUnLock.
        /// </summary>
        public Dictionary<uint, int> DiscountBagIsNewUnLock
        {
            get
            {
                return this.mDiscountBagIsNewUnLock;
            }
            set
            {
                this.mDiscountBagIsNewUnLock = value;
            }
        }

        public DiscountBagController()
        {
            // The DiscountBag table is read here, so a bag added to it later has no cache entry
            // until a refresh restarts its window.
            LoadData();
        }

        private void LoadData()
        {
            this.mDiscountBagStartTime = new Dictionary<uint, DateTime>();
            this.mDiscountBagIsNewUnLock = new Dictionary<uint, int>();

            // Keys missing on first run fall back to the default start string and a flag of 0; the
            // purchase record is not cached and is read from PlayerPrefs each time.
            foreach (KeyValuePair<uint, DiscountBag> keyPair in DataContainer<uint, DiscountBag>.Instance.Items)
            {
                uint discountbagid = keyPair.Key;
                string keyStartTime = string.Format(this.mFormatDiscountStartTime, discountbagid);
                string keyIsNewUnlock = string.Format(this.mFormatDiscountIsNewUnLock, discountbagid);

                string lastStartTimeString = PlayerPrefs.GetString(keyStartTime, "01/01/1990 00:00:00");

                int isNewUnlock = PlayerPrefs.GetInt(keyIsNewUnlock, 0);
                this.mDiscountBagIsNewUnLock.Add(discountbagid, isNewUnlock);

                // DateTime.Parse reads the stored text, which the refresh methods write in
                // month/day/year order, the same layout as the default string.
                this.mDiscountBagStartTime.Add(discountbagid, DateTime.Parse(lastStartTimeString));
            }
        }

        /// <summary>
        /// Writes the default start, purchase record 0 and new-unlock 0 to PlayerPrefs for every
        /// configured bag, but leaves the caches and DiscountBagState as they are. The next
        /// RefreshDiscountBagState reads PlayerPrefs and so treats each bag as never started.
        /// </summary>
        public void ResetDiscountBagData()
        {
            foreach (KeyValuePair<uint, DiscountBag> keyPair in DataContainer<uint, DiscountBag>.Instance.Items)
            {
                uint discountbagid = keyPair.Key;
                string keyStartTime = string.Format(this.mFormatDiscountStartTime, discountbagid);
                string keyPurchaseRecord = string.Format(this.mFormatDiscountPurchaseRecord, discountbagid);
                string keyIsNewUnlock = string.Format(this.mFormatDiscountIsNewUnLock, discountbagid);
                PlayerPrefs.SetString(keyStartTime, "01/01/1990 00:00:00");
                PlayerPrefs.SetInt(keyPurchaseRecord, 0);
                PlayerPrefs.SetInt(keyIsNewUnlock, 0);
            }
        }

        /// <summary>
        /// An id missing from the cache counts as overdue. Otherwise the bag is overdue once start
        /// plus ContinuousDays is before GameTimeManager's now: a start at 10:00 on day 1 with
        /// ContinuousDays 3 ends at 10:00 on day 4. ContinuousDays 0 never expires.
        /// </summary>
        public bool DiscountBagIsOverdue(uint discountbagid)
        {
            bool isOverDue = true;
            if (this.mDiscountBagStartTime.ContainsKey(discountbagid))
            {
                DiscountBag discountbag = DataContainer<uint, DiscountBag>.Instance[discountbagid];
                DateTime starttime = this.mDiscountBagStartTime[discountbagid];
                DateTime endTime = starttime.AddDays(discountbag.ContinuousDays);
                isOverDue = endTime < GameTimeManager.Instance.Now;
                if (discountbag.ContinuousDays.Equals(0))
                {
                    isOverDue = false;
                }
            }
            return isOverDue;
        }

        /// <summary>
        /// RepeatPurchase 1 always allows a purchase. Any other value allows it only while the
        /// stored purchase record is 0, which is also the default when no record exists.
        /// </summary>
        public bool CheckCanPurchaseDiscountBag(uint discountbagid)
        {
            bool result = false;
            DiscountBag discountbag = DataContainer<uint, DiscountBag>.Instance[discountbagid];
            if (discountbag.RepeatPurchase.Equals(1))
            {
                result = true;
            }
            else
            {
                string keyPurchaseRecord = string.Format(this.mFormatDiscountPurchaseRecord, discountbagid);
                result = PlayerPrefs.GetInt(keyPurchaseRecord, 0).Equals(0);
            }
            return result;
        }

        /// <summary>
        /// Only sets the record to 1 and does not touch DiscountBagState. On the next refresh a
        /// repeatable bag restarts its window, and a one-time bag counts as ended unless a newer
        /// table start time opens a new window.
        /// </summary>
        public void PurchaseDiscountBag(uint discountbagid)
        {
            string keyPurchaseRecord = string.Format(this.mFormatDiscountPurchaseRecord, discountbagid);
            DiscountBag discountbag = DataContainer<uint, DiscountBag>.Instance[discountbagid];
            PlayerPrefs.SetInt(keyPurchaseRecord, 1);
        }

        /// <summary>
        /// Rebuilds DiscountBagState from an empty dictionary; bags whose RepeatPurchase is neither
        /// 0 nor 1 get no entry and no message. The handlers also persist restarts and expiries, so
        /// each call writes PlayerPrefs.
        /// </summary>
        public void RefreshDiscountBagState()
        {
            this.mDiscountBagState = new Dictionary<uint, bool>();
            DiscountBag discountbag;
            foreach (KeyValuePair<uint, DiscountBag> keyPair in DataContainer<uint, DiscountBag>.Instance.Items)
            {
                discountbag = keyPair.Value;
                if (discountbag.RepeatPurchase.Equals(1))
                {
                    UpdateStateAndResetDiscountForRepeatPurchaseDiscountBag(discountbag, ref mDiscountBagState);
                }
                else if (discountbag.RepeatPurchase.Equals(0))
                {
                    UpdateStateAndResetDiscountForNotRepeatPurchaseDiscountBag(discountbag, ref mDiscountBagState);
                }
            }
        }

        /// <summary>
        /// Handles a RepeatPurchase 1 bag. With no table start time, the level check must pass; the
        /// window then restarts if ContinuousDays is 0, it never started, or it was bought, and
        /// otherwise it expires once its days run out. With a table start time, the level check is
        /// skipped.
        /// </summary>
        void UpdateStateAndResetDiscountForRepeatPurchaseDiscountBag(DiscountBag discountbag, ref Dictionary<uint, bool> discountBagState)
        {
            bool state = false;
            uint discountbagid = discountbag.ID;
            // 获取数据
            string keyStartTime = string.Format(this.mFormatDiscountStartTime, discountbagid);
            // A missing key yields the default string, which the checks below read as never
            // started.
            string lastStartTimeString = PlayerPrefs.GetString(keyStartTime, "01/01/1990 00:00:00");
            DateTime lastStartTime = DateTime.Parse(lastStartTimeString);
            string keyPurchaseRecord = string.Format(this.mFormatDiscountPurchaseRecord, discountbagid);
            // Expiry below also writes 1 to this record, so a true value here can mean either a
            // purchase or an expired window.
            bool checkPurchased = PlayerPrefs.GetInt(keyPurchaseRecord, 0).Equals(1);

            // 开始判断

            // 如果优惠礼包有开始时间，以优惠礼包开始时间为准
            if (string.IsNullOrEmpty(discountbag.DiscountBagStartTime))
            {
                // 如果解锁条件以通关点为条件
                if ((discountbag.DiscountBagUnlockLevelId > 0 && Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex >= discountbag.DiscountBagUnlockLevelId) ||
                    discountbag.DiscountBagUnlockLevelId == 0)
                {
                    // 连续时间为0 或 刚好满足解锁条件，刷新时间
                    // 出现过一个情况时解锁条件有等级，购买完了接着通关下一关由于卡频导致第一个优惠礼包解锁之后会把已经购买的第二个优惠礼包刷新掉的情况，
                    // 故添加了已购买的判断
                    if (discountbag.ContinuousDays.Equals(0) || lastStartTime.Date.Equals(DateTime.Parse("01/01/1990 00:00:00").Date) || checkPurchased)
                    {
                        // 刷新时间
                        DateTime time = GameTimeManager.Instance.Now;
                        // Written in the same month/day/year layout as the default string so the
                        // Parse calls here and in LoadData read it back the same way.
                        PlayerPrefs.SetString(keyStartTime, string.Format("{0}/{1}/{2} {3:D2}:{4:D2}:{5:D2}", time.Month, time.Day, time.Year, time.Hour, time.Minute, time.Second));
                        // Updating the cache together with PlayerPrefs lets DiscountBagIsOverdue
                        // see the new window without a reload.
                        this.mDiscountBagStartTime[discountbagid] = time;

                        // 设置刷新购买记录
                        PlayerPrefs.SetInt(keyPurchaseRecord, 0);

                        // 设置刷新解锁记录
                        string keyIsNewUnlock = string.Format(this.mFormatDiscountIsNewUnLock, discountbagid);
                        PlayerPrefs.SetInt(keyIsNewUnlock, 1);
                        this.mDiscountBagIsNewUnLock[discountbagid] = 1;

                        state = true;
                    }
                    else
                    {
                        bool isOverdue = lastStartTime.AddDays(discountbag.ContinuousDays) < GameTimeManager.Instance.Now;
                        if (isOverdue)
                        {
                            // Marking an expired window as purchased makes the next refresh take
                            // the restart branch from now. For example, a start on day 1 with
                            // ContinuousDays 7 is reported false once after day 8 begins, then
                            // reopens on the following refresh.
                            PlayerPrefs.SetInt(keyPurchaseRecord, 1);

                            // 设置解锁记录
                            string keyIsNewUnlock = string.Format(this.mFormatDiscountIsNewUnLock, discountbagid);
                            PlayerPrefs.SetInt(keyIsNewUnlock, 0);
                            this.mDiscountBagIsNewUnLock[discountbagid] = 0;
                        }
                        state = !isOverdue;
                    }
                }
            }
            else
            {
                // 以表格中的时间为标准
                DateTime starttime = DateTime.Parse(discountbag.DiscountBagStartTime);

                // Overdue is measured from the stored start. Example: a never-started bag restarts
                // at the table time and reports true. If that time plus ContinuousDays has already
                // passed, the next refresh finds it overdue, and it stays off until a later table
                // start time passes.
                bool isOverdue = lastStartTime.AddDays(discountbag.ContinuousDays) < GameTimeManager.Instance.Now;
                //如果连续时间为0 或 本地优惠礼包开始时间为默认时间，或 上一次开始时间小于表格时间且表格时间小于现在时间，
                // 或没有过期且已购买过（形成一个条件链）
                if (discountbag.ContinuousDays.Equals(0) || lastStartTime.Date.Equals(DateTime.Parse("01/01/1990 00:00:00").Date)
                    || (lastStartTime < starttime && GameTimeManager.Instance.Now > starttime) || (!isOverdue && checkPurchased))
                {
                    // 刷新时间
                    PlayerPrefs.SetString(keyStartTime, string.Format("{0}/{1}/{2} {3:D2}:{4:D2}:{5:D2}", starttime.Month, starttime.Day, starttime.Year, starttime.Hour, starttime.Minute, starttime.Second));
                    // The window restarts at the table time, not at now. A purchase made
                    // mid-window therefore reopens the same window with the purchase record
                    // cleared.
                    this.mDiscountBagStartTime[discountbagid] = starttime;

                    // 设置刷新购买记录
                    PlayerPrefs.SetInt(keyPurchaseRecord, 0);

                    // 设置刷新解锁记录
                    string keyIsNewUnlock = string.Format(this.mFormatDiscountIsNewUnLock, discountbagid);
                    PlayerPrefs.SetInt(keyIsNewUnlock, 1);
                    this.mDiscountBagIsNewUnLock[discountbagid] = 1;

                    // With ContinuousDays 0 every refresh lands here, so the purchase record
                    // returns to 0 and the new-unlock flag to 1 each time.
                    state = true;

                }
                else
                {
                    if (isOverdue)
                    {
                        PlayerPrefs.SetInt(keyPurchaseRecord, 1);

                        // 设置解锁记录
                        string keyIsNewUnlock = string.Format(this.mFormatDiscountIsNewUnLock, discountbagid);
                        PlayerPrefs.SetInt(keyIsNewUnlock, 0);
                        this.mDiscountBagIsNewUnLock[discountbagid] = 0;
                    }
                    state = !isOverdue;
                }
            }

            // 发送消息
            bool isOvertimeSpecialStore = discountbag.PurchaseType.Equals(3) && Singleton<GameDataManager>.Instance.CheckSpecialStoreIsOverdue();
            // For a PurchaseType 3 bag while the special store is overdue, the message says remove
            // even though DiscountBagState below still records the computed state.
            string msgSend = (state && !isOvertimeSpecialStore) ? "AddAdsDisocuntBag" : "RemoveAdsDisocuntBag";
            Message msg = new Message(msgSend);
            msg.AddArg("ID", discountbagid);
            // Sent for every handled bag, including one that fails the level check; its state
            // stays false, so it is announced as removed.
            Singleton<MsgManager>.Instance.SendMessage(msg);

            // Add throws if the id is already present, so a handler may run at most once per id
            // within one refresh.
            discountBagState.Add(discountbagid, state);
        }

        /// <summary>
        /// Handles a RepeatPurchase 0 bag. With no table start time, it opens once, when the level
        /// check first passes, and never restarts. With a table start time, it also reopens when a
        /// newer table time has passed. In both cases it ends when its days run out or it is
        /// bought.
        /// </summary>
        void UpdateStateAndResetDiscountForNotRepeatPurchaseDiscountBag(DiscountBag discountbag, ref Dictionary<uint, bool> discountBagState)
        {
            bool state = false;
            uint discountbagid = discountbag.ID;
            // 获取数据
            string keyStartTime = string.Format(this.mFormatDiscountStartTime, discountbagid);
            string lastStartTimeString = PlayerPrefs.GetString(keyStartTime, "01/01/1990 00:00:00");
            // The default string parses to the date that the never-started checks below compare
            // against.
            DateTime lastStartTime = DateTime.Parse(lastStartTimeString);

            string keyPurchaseRecord = string.Format(this.mFormatDiscountPurchaseRecord, discountbagid);
            bool checkPurchased = PlayerPrefs.GetInt(keyPurchaseRecord, 0).Equals(1);

            // 开始判断

            // 如果优惠礼包有开始时间，以优惠礼包开始时间为准
            if (string.IsNullOrEmpty(discountbag.DiscountBagStartTime))
            {
                // 如果解锁条件以通关点为条件
                if ((discountbag.DiscountBagUnlockLevelId > 0 && Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex >= discountbag.DiscountBagUnlockLevelId) ||
                    discountbag.DiscountBagUnlockLevelId == 0)
                {
                    // lastStartTime 如果没有初始化，即首次，则设置时间
                    if (lastStartTime.Date.Equals(DateTime.Parse("01/01/1990 00:00:00").Date))
                    {
                        // 刷新时间
                        DateTime time = GameTimeManager.Instance.Now;
                        PlayerPrefs.SetString(keyStartTime, string.Format("{0}/{1}/{2} {3:D2}:{4:D2}:{5:D2}", time.Month, time.Day, time.Year, time.Hour, time.Minute, time.Second));
                        this.mDiscountBagStartTime[discountbagid] = time;

                        // 设置刷新购买记录
                        PlayerPrefs.SetInt(keyPurchaseRecord, 0);

                        // 设置刷新解锁记录
                        string keyIsNewUnlock = string.Format(this.mFormatDiscountIsNewUnLock, discountbagid);
                        PlayerPrefs.SetInt(keyIsNewUnlock, 1);
                        this.mDiscountBagIsNewUnLock[discountbagid] = 1;

                        // The bag is on offer from this refresh; later refreshes go to the else
                        // branch because the stored start is no longer the default.
                        state = true;
                    }
                    else
                    {
                        // Here a purchase ends the bag: with ContinuousDays 3, started on day 1
                        // and bought on day 2, the next refresh gives false. Reaching start plus
                        // three days unbought gives false as well.
                        bool isOverdue = lastStartTime.AddDays(discountbag.ContinuousDays) < GameTimeManager.Instance.Now;
                        //如果连续时间为0,则永远都不可能过期
                        if (discountbag.ContinuousDays.Equals(0))
                        {
                            isOverdue = false;
                        }
                        // 且记录显示没有过期且显示没有购买过
                        if (!isOverdue)
                        {
                            isOverdue = checkPurchased;
                        }
                        if (isOverdue)
                        {
                            // Writing 1 keeps CheckCanPurchaseDiscountBag false for this bag even
                            // when it only timed out unbought.
                            PlayerPrefs.SetInt(keyPurchaseRecord, 1);

                            // 设置解锁记录
                            string keyIsNewUnlock = string.Format(this.mFormatDiscountIsNewUnLock, discountbagid);
                            PlayerPrefs.SetInt(keyIsNewUnlock, 0);
                            this.mDiscountBagIsNewUnLock[discountbagid] = 0;
                        }
                        state = !isOverdue;
                    }

                }
            }
            else
            {
                // 以表格中的时间为标准
                DateTime starttime = DateTime.Parse(discountbag.DiscountBagStartTime);

                // 如果上一次开始时间等于默认时间，或 上一次开始时间小于表格时间且表格时间小于现在时间,
                // 则刷新优惠礼包
                if (lastStartTime.Date.Equals(DateTime.Parse("01/01/1990 00:00:00").Date)
                    || (lastStartTime < starttime && GameTimeManager.Instance.Now > starttime))
                {
                    // 刷新时间
                    PlayerPrefs.SetString(keyStartTime, string.Format("{0}/{1}/{2} {3:D2}:{4:D2}:{5:D2}", starttime.Month, starttime.Day, starttime.Year, starttime.Hour, starttime.Minute, starttime.Second));
                    // Restarting at the table time clears the purchase record, so a one-time bag
                    // can be bought again in each newer table window.
                    this.mDiscountBagStartTime[discountbagid] = starttime;

                    // 设置刷新购买记录
                    PlayerPrefs.SetInt(keyPurchaseRecord, 0);

                    // 设置刷新解锁记录
                    string keyIsNewUnlock = string.Format(this.mFormatDiscountIsNewUnLock, discountbagid);
                    PlayerPrefs.SetInt(keyIsNewUnlock, 1);
                    this.mDiscountBagIsNewUnLock[discountbagid] = 1;

                    // The level check does not apply in this branch, so a table-timed bag opens
                    // regardless of WaitPassLevelIDIndex.
                    state = true;

                }
                else
                {
                    bool isOverdue = lastStartTime.AddDays(discountbag.ContinuousDays) < GameTimeManager.Instance.Now;
                    //如果连续时间为0,则永远都不可能过期
                    if (discountbag.ContinuousDays.Equals(0))
                    {
                        isOverdue = false;
                    }
                    // 且记录显示没有过期且显示没有购买过
                    if (!isOverdue)
                    {
                        isOverdue = checkPurchased;
                    }

                    if (isOverdue)
                    {
                        PlayerPrefs.SetInt(keyPurchaseRecord, 1);

                        // 设置解锁记录
                        string keyIsNewUnlock = string.Format(this.mFormatDiscountIsNewUnLock, discountbagid);
                        PlayerPrefs.SetInt(keyIsNewUnlock, 0);
                        this.mDiscountBagIsNewUnLock[discountbagid] = 0;
                    }
                    // The result is true only when the window is running and no purchase record
                    // exists.
                    state = !isOverdue;
                }
            }

            // 发送消息
            bool isOvertimeSpecialStore = discountbag.PurchaseType.Equals(3) && Singleton<GameDataManager>.Instance.CheckSpecialStoreIsOverdue();
            string msgSend = (state && !isOvertimeSpecialStore) ? "AddAdsDisocuntBag" : "RemoveAdsDisocuntBag";
            Message msg = new Message(msgSend);
            msg.AddArg("ID", discountbagid);
            Singleton<MsgManager>.Instance.SendMessage(msg);

            discountBagState.Add(discountbagid, state);
        }

        /// <summary>
        /// Clears the flag in PlayerPrefs and the cache; the indexer adds a cache entry if the id
        /// was not loaded. A later window restart sets it back to 1.
        /// </summary>
        public void SetDiscountBagNotIsNewUnLock(uint discountbagid)
        {
            string keyIsNewUnlock = string.Format(this.mFormatDiscountIsNewUnLock, discountbagid);
            PlayerPrefs.SetInt(keyIsNewUnlock, 0);
            this.mDiscountBagIsNewUnLock[discountbagid] = 0;
        }

        // 优惠礼包状态
        Dictionary<uint, bool> mDiscountBagState;
        /// <summary>
        /// Refreshes assign entries through the indexer, which also adds ids that were not loaded
        /// at construction.
        /// </summary>
        Dictionary<uint, DateTime> mDiscountBagStartTime;
        Dictionary<uint, int> mDiscountBagIsNewUnLock;
        /// <summary>
        /// Each bag id fills {0}, and every method here builds keys from these same formats;
        /// changing one means values already stored under the old key are no longer read.
        /// </summary>
        readonly string mFormatDiscountIsNewUnLock = "DiscountIsNewUnLock_{0}";
        readonly string mFormatDiscountLastSaveTime = "DiscountBagLastSaveTime_{0}";
        readonly string mFormatDiscountStartTime = "DiscountBagStartTime_{0}";
        readonly string mFormatDiscountPurchaseRecord = "DiscountPurchaseRecord_{0}";
    }
}
