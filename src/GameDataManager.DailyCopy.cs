/*
 * Tracks per-copy unlock states, daily copy attempt counters, a grouped country list and
 * video-watch timestamps, persisting each value in PlayerPrefs under keys formatted from a copy ID
 * and mirroring it in in-memory dictionaries or fields. Unlock states move from 0 to 1 when a
 * refresh finds the copy's condition met, and from 1 to 2 when the matching SetUnLock...Over
 * method runs; while a copy stays at 1, every refresh sends a UI show-point message for it. The
 * Load methods must fill the state dictionaries before any refresh reads them. Each daily copy
 * keeps remaining challenges, remaining purchases and purchases made, and CheckAndResetDailyCopy
 * refills them at most once per calendar date of GameTimeManager's clock, adding VIP privilege
 * amounts. Video timestamps are written as strings, parsed back into fields and checked against
 * per-slot limits by CanPlayVideo.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;
using BeldeVia.Deploy;

namespace BeldeVia
{
    /// <summary>
    /// 游戏数据管理器
    /// </summary>
    public sealed partial class GameDataManager : Singleton<GameDataManager>
    {
        /// <summary>
        /// 加载击杀僵尸掉落金币副本解锁状态
        /// </summary>
        void LoadKillMonsterGetSpecialCoinUnLockState()
        {
            // Builds the in-memory unlock state for each configured kill-monster copy from
            // PlayerPrefs, giving 0 for a copy whose key was never written. The refresh method
            // later reads this dictionary by every config ID, so this load has to run before it;
            // because entries are added rather than assigned, each ID must not already be in the
            // dictionary.
            uint killMonsterGetSpecialCoinCopyID;
            string unLockStateKey;
            int unLockState;
            foreach (KeyValuePair<uint, KillMonsterGetSpecialCoinCopy> killMonsterGetSpecialCoinCopy in DataContainer<uint, KillMonsterGetSpecialCoinCopy>.Instance.Items)
            {
                killMonsterGetSpecialCoinCopyID = killMonsterGetSpecialCoinCopy.Key;
                unLockStateKey = string.Format(mFormatKillMonsterGetSpecialCoinCopyUnLockState, killMonsterGetSpecialCoinCopyID);
                unLockState = PlayerPrefs.GetInt(unLockStateKey, 0);
                mKillMonsterGetSpecialCoinCopyUnLockStateDir.Add(killMonsterGetSpecialCoinCopyID, unLockState);
            }
        }

        /// <summary>
        /// 加载击杀BOSS掉落金币副本解锁状态
        /// </summary>
        void LoadKillBossGetSpecialCoinUnLockState()
        {
            // Same read-and-add pass as the kill-monster load, over the kill-boss config and with
            // its own key format, so states of different copy kinds never share a PlayerPrefs key.
            uint killBossGetSpecialCoinCopyID;
            string unLockStateKey;
            int unLockState;
            foreach (KeyValuePair<uint, KillBossGetSpecialCoinCopy> killBossGetSpecialCoinCopy in DataContainer<uint, KillBossGetSpecialCoinCopy>.Instance.Items)
            {
                killBossGetSpecialCoinCopyID = killBossGetSpecialCoinCopy.Key;
                unLockStateKey = string.Format(mFormatKillBossGetSpecialCoinCopyUnLockState, killBossGetSpecialCoinCopyID);
                unLockState = PlayerPrefs.GetInt(unLockStateKey, 0);
                mKillBossGetSpecialCoinCopyUnLockStateDir.Add(killBossGetSpecialCoinCopyID, unLockState);
            }
        }

        /// <summary>
        /// 加载钻石副本解锁状态
        /// </summary>
        void LoadDiamondCopyUnLockState()
        {
            // Diamond copy states, loaded the same way; ResetDailyCopyPoint later writes 0 to
            // these stored keys but does not write this dictionary.
            uint diamondCopyID;
            string unLockStateKey;
            int unLockState;
            foreach (KeyValuePair<uint, DiamondCopy> diamondCopy in DataContainer<uint, DiamondCopy>.Instance.Items)
            {
                diamondCopyID = diamondCopy.Key;
                unLockStateKey = string.Format(mFormatDiamondCopyUnLockState, diamondCopyID);
                unLockState = PlayerPrefs.GetInt(unLockStateKey, 0);
                mDiamondCopyUnLockStateDir.Add(diamondCopyID, unLockState);
            }
        }

        /// <summary>
        /// 加载装备副本解锁状态
        /// </summary>
        void LoadEquipCopyUnLockState()
        {
            // Equip copy states, loaded the same way; RefreshUnLockEquipCopyState reads an entry
            // for every configured equip copy, so each needs one here first.
            uint equipCopyID;
            string unLockStateKey;
            int unLockState;
            foreach (KeyValuePair<uint, EquipCopy> equipCopy in DataContainer<uint, EquipCopy>.Instance.Items)
            {
                equipCopyID = equipCopy.Key;
                unLockStateKey = string.Format(mFormatEquipCopyUnLockState, equipCopyID);
                unLockState = PlayerPrefs.GetInt(unLockStateKey, 0);
                mEquipCopyUnLockStateDir.Add(equipCopyID, unLockState);
            }
        }

        /// <summary>
        /// 加载每日副本解锁状态
        /// </summary>
        void LoadDailyCopyUnLockState()
        {
            // Daily copy states, loaded the same way; SetUnLockDailyCopyOver assigns through the
            // indexer, but the refresh it triggers reads every configured ID, so all daily copies
            // need an entry here before that.
            uint dailyCopyID;
            string unLockStateKey;
            int unLockState;
            foreach (KeyValuePair<uint, DailyCopy> dailyCopy in DataContainer<uint, DailyCopy>.Instance.Items)
            {
                dailyCopyID = dailyCopy.Key;
                unLockStateKey = string.Format(mFormatDailyCopyUnLockState, dailyCopyID);
                unLockState = PlayerPrefs.GetInt(unLockStateKey, 0);
                mDailyCopyUnLockStateDir.Add(dailyCopyID, unLockState);
            }
        }

        /// <summary>
        /// 刷新全部每日副本解锁状态
        /// </summary>
        public void RefreshAllDailyCopyUnlockState()
        {
            // Each call below walks one config table on its own, promoting eligible copies and
            // re-sending show-point messages for every copy still at state 1; the order only
            // decides the order in which those messages reach MsgManager.
            RefreshUnLockDailyCopyState();
            RefreshUnLockEquipCopyState();
            RefreshUnLockDiamondCopyState();
            RefreshUnLockKillBossGetSpecialState();
            RefreshUnLockKillMonsterGetSpecialState();
        }
        #region 击杀僵尸掉落金币副本
        /// <summary>
        /// 刷新击杀僵尸掉落金币副本解锁状态
        /// </summary>
        void RefreshUnLockKillMonsterGetSpecialState()
        {
            KillMonsterGetSpecialCoinCopy killMonsterGetSpecialCoinCopy;
            string unLockStateKey;
            int unLockState;
            // Promotion rule: a copy whose stored state is 0 becomes 1 once the player's
            // CurrentLevel reaches its UnLockCondition. Example: CurrentLevel 12, UnLockCondition
            // 10 and stored 0 gives 1 plus a show-point message carrying that ID; a stored 2 stays
            // 2 and sends nothing.
            foreach (KeyValuePair<uint, KillMonsterGetSpecialCoinCopy> aKillMonsterGetSpecialCoinCopy in DataContainer<uint, KillMonsterGetSpecialCoinCopy>.Instance.Items)
            {
                uint newKillMonsterGetSpecialCoinCopyID = aKillMonsterGetSpecialCoinCopy.Key;
                killMonsterGetSpecialCoinCopy = aKillMonsterGetSpecialCoinCopy.Value;
                unLockStateKey = string.Format(mFormatKillMonsterGetSpecialCoinCopyUnLockState, newKillMonsterGetSpecialCoinCopyID);
                unLockState = PlayerPrefs.GetInt(unLockStateKey, 0);
                //检测解锁条件
                if (Singleton<GameDataManager>.Instance.Player.CurrentLevel >= killMonsterGetSpecialCoinCopy.UnLockCondition && unLockState.Equals(0))
                {
                    // PlayerPrefs is written together with the dictionary so the next load sees
                    // the same state; note that the promotion test reads PlayerPrefs while the
                    // message test below reads the dictionary.
                    PlayerPrefs.SetInt(unLockStateKey, 1);
                    mKillMonsterGetSpecialCoinCopyUnLockStateDir[newKillMonsterGetSpecialCoinCopyID] = 1;
                }
                //检测是否要显示红点
                if (mKillMonsterGetSpecialCoinCopyUnLockStateDir[newKillMonsterGetSpecialCoinCopyID].Equals(1))
                {
                    // This message goes out on every refresh while the state stays 1, not only on
                    // the refresh that unlocked the copy, so receivers get repeated show requests
                    // until the matching SetUnLock...Over call moves the copy to 2.
                    Message toMsg = new Message("UI_ShowKillMonsterGetSpecialCoinCopyPoint");
                    toMsg.AddArg("ID", newKillMonsterGetSpecialCoinCopyID);
                    Singleton<MsgManager>.Instance.SendMessage(toMsg);
                }
            }
        }
        #endregion
        #region 击杀BOSS掉落金币副本
        /// <summary>
        /// 刷新击杀BOSS掉落金币副本解锁状态
        /// </summary>
        void RefreshUnLockKillBossGetSpecialState()
        {
            KillBossGetSpecialCoinCopy killBossGetSpecialCoinCopy;
            string unLockStateKey;
            int unLockState;
            // Same pass as the kill-monster refresh with one extra gate: the copy's ID must equal
            // NextDailyCopyOfKillBossGetSpecialCoinToBeChallenged as well as meeting the level
            // condition.
            foreach (KeyValuePair<uint, KillBossGetSpecialCoinCopy> aKillBossGetSpecialCoinCopy in DataContainer<uint, KillBossGetSpecialCoinCopy>.Instance.Items)
            {
                uint newKillBossGetSpecialCoinCopyID = aKillBossGetSpecialCoinCopy.Key;
                killBossGetSpecialCoinCopy = aKillBossGetSpecialCoinCopy.Value;
                unLockStateKey = string.Format(mFormatKillBossGetSpecialCoinCopyUnLockState, newKillBossGetSpecialCoinCopyID);
                unLockState = PlayerPrefs.GetInt(unLockStateKey, 0);
                //检测解锁条件
                if (Singleton<GameDataManager>.Instance.NextDailyCopyOfKillBossGetSpecialCoinToBeChallenged.Equals(newKillBossGetSpecialCoinCopyID) &&
                    Singleton<GameDataManager>.Instance.Player.CurrentLevel >= killBossGetSpecialCoinCopy.UnLockCondition && unLockState.Equals(0))
                {
                    // Because of the ID gate, one refresh can move at most one boss copy from 0 to
                    // 1. Example: the next ID is 3 and the level satisfies copies 3 and 4; only
                    // copy 3 is promoted, and copy 4 must wait until its ID is the next one.
                    PlayerPrefs.SetInt(unLockStateKey, 1);
                    mKillBossGetSpecialCoinCopyUnLockStateDir[newKillBossGetSpecialCoinCopyID] = 1;
                }
                //检测是否要显示红点
                if (mKillBossGetSpecialCoinCopyUnLockStateDir[newKillBossGetSpecialCoinCopyID].Equals(1))
                {
                    Message toMsg = new Message("UI_ShowKillBossGetSpecialCoinCopyPoint");
                    toMsg.AddArg("ID", newKillBossGetSpecialCoinCopyID);
                    Singleton<MsgManager>.Instance.SendMessage(toMsg);
                }
            }
        }
        #endregion
        #region 每日副本
        /// <summary>
        /// 刷新每日副本解锁状态
        /// </summary>
        void RefreshUnLockDailyCopyState()
        {
            DailyCopy dailyCopy;
            string unLockStateKey;
            int unLockState;
            // Daily copies are gated on WaitPassLevelIDIndex instead of the player's CurrentLevel,
            // compared against the same UnLockCondition field of the config entry.
            foreach (KeyValuePair<uint, DailyCopy> aDailyCopy in DataContainer<uint, DailyCopy>.Instance.Items)
            {
                uint newDailyCopyID = aDailyCopy.Key;
                dailyCopy = aDailyCopy.Value;
                unLockStateKey = string.Format(mFormatDailyCopyUnLockState, newDailyCopyID);
                unLockState = PlayerPrefs.GetInt(unLockStateKey, 0);
                //检测解锁条件
                if (Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex >= dailyCopy.UnLockCondition && unLockState.Equals(0))
                {
                    // Example: WaitPassLevelIDIndex 5 with UnLockCondition 5 passes the >= test,
                    // so a stored 0 becomes 1 on this refresh; index 4 would leave it at 0.
                    PlayerPrefs.SetInt(unLockStateKey, 1);
                    mDailyCopyUnLockStateDir[newDailyCopyID] = 1;
                }
                //检测是否要显示红点
                if (mDailyCopyUnLockStateDir[newDailyCopyID].Equals(1))
                {
                    Message toMsg = new Message("UI_ShowDailyCopyPoint");
                    toMsg.AddArg("ID", newDailyCopyID);
                    Singleton<MsgManager>.Instance.SendMessage(toMsg);
                }
            }
        }
        /// <summary>
        /// 当点击该每日副本时，会产生一个宣告消失红点的事件，该事件会调用该函数
        /// </summary>
        /// <param name="dailycopyid"></param>
        public void SetUnLockDailyCopyOver(uint dailycopyid)
        {
            // Reads the state from PlayerPrefs, not from the dictionary, and acts only when it is
            // 1; states 0 and 2 make the call do nothing, so repeated clicks change nothing.
            string unLockStateKey = string.Format(mFormatDailyCopyUnLockState, dailycopyid);
            int unLockState = PlayerPrefs.GetInt(unLockStateKey, 0);
            if (unLockState.Equals(1))
            {
                PlayerPrefs.SetInt(unLockStateKey, 2);
                mDailyCopyUnLockStateDir[dailycopyid] = 2;
                // The hide message carries no ID; the full refresh right after re-sends show
                // messages for every copy of all five kinds still at 1, so a receiver that hides
                // on this message gets the remaining points back. Sending the hide after the
                // refresh would instead follow those show messages.
                Message toMsg = new Message("UI_HideDailyCopyPoint");
                Singleton<MsgManager>.Instance.SendMessage(toMsg);
                Singleton<GameDataManager>.Instance.RefreshAllDailyCopyUnlockState();
            }
        }
        #endregion
        #region 装备副本
        /// <summary>
        /// 刷新装备副本解锁状态
        /// </summary>
        void RefreshUnLockEquipCopyState()
        {
            EquipCopy equipCopy;
            string unLockStateKey;
            int unLockState;
            foreach (KeyValuePair<uint, EquipCopy> aEquipCopy in DataContainer<uint, EquipCopy>.Instance.Items)
            {
                uint newEquipCopyID = aEquipCopy.Key;
                equipCopy = aEquipCopy.Value;
                unLockStateKey = string.Format(mFormatEquipCopyUnLockState, newEquipCopyID);
                unLockState = PlayerPrefs.GetInt(unLockStateKey, 0);
                //检测解锁条件
                if (Singleton<GameDataManager>.Instance.NextDailyCopyOfEquipToBeChallenged.Equals(newEquipCopyID) &&
                    Singleton<GameDataManager>.Instance.Player.CurrentLevel >= equipCopy.UnLockCondition && unLockState.Equals(0))
                {
                    // Equip copies need both the CurrentLevel condition and a match with
                    // NextDailyCopyOfEquipToBeChallenged, so, as with the boss copies, only one
                    // equip copy can move from 0 to 1 on a given refresh.
                    PlayerPrefs.SetInt(unLockStateKey, 1);
                    mEquipCopyUnLockStateDir[newEquipCopyID] = 1;
                }
                //检测是否要显示红点
                if (mEquipCopyUnLockStateDir[newEquipCopyID].Equals(1))
                {
                    Message toMsg = new Message("UI_ShowEquipCopyPoint");
                    toMsg.AddArg("ID", newEquipCopyID);
                    Singleton<MsgManager>.Instance.SendMessage(toMsg);
                }
            }
        }
        /// <summary>
        /// 当装备副本解锁之后，用户便首次查看了该装备副本的装备详情，此时会用到该函数
        /// </summary>
        /// <param name="equipcopyid"></param>
        public void SetUnLockEquipCopyOver(uint equipcopyid)
        {
            // Moves an equip copy from 1 to 2 in both stores; unlike the daily version it sends no
            // message and runs no refresh, so the change shows only when the next refresh stops
            // sending this copy's show message.
            string unLockStateKey = string.Format(mFormatEquipCopyUnLockState, equipcopyid);
            int unLockState = PlayerPrefs.GetInt(unLockStateKey, 0);
            if (unLockState.Equals(1))
            {
                PlayerPrefs.SetInt(unLockStateKey, 2);
                mEquipCopyUnLockStateDir[equipcopyid] = 2;
            }
        }
        #endregion
        #region 击杀BOSS掉落金币副本
        /// <summary>
        /// 当击杀BOSS获取掉落金币副本解锁之后，用户便首次查看了该副本的装备详情，此时会用到该函数
        /// </summary>
        /// <param name="killbossgetspecialcoincopyid"></param>
        public void SetUnLockKillBossGetSpecialCoinCopyOver(uint killbossgetspecialcoincopyid)
        {
            // Same 1-to-2 step for a kill-boss copy; any other stored state leaves PlayerPrefs and
            // the dictionary untouched.
            string unLockStateKey = string.Format(mFormatKillBossGetSpecialCoinCopyUnLockState, killbossgetspecialcoincopyid);
            int unLockState = PlayerPrefs.GetInt(unLockStateKey, 0);
            if (unLockState.Equals(1))
            {
                PlayerPrefs.SetInt(unLockStateKey, 2);
                mKillBossGetSpecialCoinCopyUnLockStateDir[killbossgetspecialcoincopyid] = 2;
            }
        }
        #endregion
        #region 钻石副本
        /// <summary>
        /// 刷新钻石副本解锁状态
        /// </summary>
        void RefreshUnLockDiamondCopyState()
        {
            DiamondCopy diamondCopy;
            string unLockStateKey;
            int unLockState;
            foreach (KeyValuePair<uint, DiamondCopy> aDiamondCopy in DataContainer<uint, DiamondCopy>.Instance.Items)
            {
                uint newDiamondCopyID = aDiamondCopy.Key;
                diamondCopy = aDiamondCopy.Value;
                unLockStateKey = string.Format(mFormatDiamondCopyUnLockState, newDiamondCopyID);
                unLockState = PlayerPrefs.GetInt(unLockStateKey, 0);
                //检测解锁条件
                if (Singleton<GameDataManager>.Instance.Player.CurrentLevel >= diamondCopy.UnLockCondition && unLockState.Equals(0))
                {
                    // Diamond copies use the plain CurrentLevel test with no next-copy gate, so
                    // several of them can unlock in the same refresh.
                    PlayerPrefs.SetInt(unLockStateKey, 1);
                    mDiamondCopyUnLockStateDir[newDiamondCopyID] = 1;
                }
                //检测是否要显示红点
                if (mDiamondCopyUnLockStateDir[newDiamondCopyID].Equals(1))
                {
                    Message toMsg = new Message("UI_ShowDiamondCopyPoint");
                    toMsg.AddArg("ID", newDiamondCopyID);
                    Singleton<MsgManager>.Instance.SendMessage(toMsg);
                }
            }
        }
        public void SetUnLockDiamondCopyOver(uint diamondcopyid)
        {
            // Moves a diamond copy from 1 to 2; ResetDailyCopyPoint can later put its stored key
            // back to 0, which lets a refresh promote it again.
            string unLockStateKey = string.Format(mFormatDiamondCopyUnLockState, diamondcopyid);
            int unLockState = PlayerPrefs.GetInt(unLockStateKey, 0);
            if (unLockState.Equals(1))
            {
                PlayerPrefs.SetInt(unLockStateKey, 2);
                mDiamondCopyUnLockStateDir[diamondcopyid] = 2;
            }
        }
        #endregion
        #region 击杀僵尸掉落金币副本
        public void SetUnLockKillMonsterGetSpecialCoinCopyOver(uint killmonstergetspecialcopyid)
        {
            // Moves a kill-monster copy from 1 to 2 with no message and no refresh, like the equip
            // and diamond versions.
            string unLockStateKey = string.Format(mFormatKillMonsterGetSpecialCoinCopyUnLockState, killmonstergetspecialcopyid);
            int unLockState = PlayerPrefs.GetInt(unLockStateKey, 0);
            if (unLockState.Equals(1))
            {
                PlayerPrefs.SetInt(unLockStateKey, 2);
                mKillMonsterGetSpecialCoinCopyUnLockStateDir[killmonstergetspecialcopyid] = 2;
            }
        }
        #endregion

        /// <summary>
        /// 重置每日装备副本红点
        /// </summary>
        void ResetDailyCopyPoint()
        {
            // Writes 0 to the stored unlock state of every daily, equip and diamond copy; the two
            // special-coin kinds are left alone and the in-memory dictionaries are not written
            // here. Since a refresh tests the stored value, the next refresh re-promotes each of
            // these copies whose condition still holds, bringing its show message back.
            uint dailycopyid;
            string unLockStateKey;

            uint equipcopyid;
            string unLockStateKey2;

            uint diamondcopyid;
            string unLockStateKey3;

            foreach (KeyValuePair<uint, DailyCopy> adailycopy in DataContainer<uint, DailyCopy>.Instance.Items)
            {
                dailycopyid = adailycopy.Key;
                unLockStateKey = string.Format(mFormatDailyCopyUnLockState, dailycopyid);
                PlayerPrefs.SetInt(unLockStateKey, 0);
            }

            foreach (KeyValuePair<uint, EquipCopy> aequipcopy in DataContainer<uint, EquipCopy>.Instance.Items)
            {
                equipcopyid = aequipcopy.Key;
                unLockStateKey2 = string.Format(mFormatEquipCopyUnLockState, equipcopyid);
                PlayerPrefs.SetInt(unLockStateKey2, 0);
            }

            foreach (KeyValuePair<uint, DiamondCopy> adiamondcopy in DataContainer<uint, DiamondCopy>.Instance.Items)
            {
                diamondcopyid = adiamondcopy.Key;
                unLockStateKey3 = string.Format(mFormatDiamondCopyUnLockState, diamondcopyid);
                PlayerPrefs.SetInt(unLockStateKey3, 0);
            }
        }

        void LoadCountryData()
        {
            // Cleared first because both helpers only append. The finished list holds the rows of
            // continent 0, then a title entry, then continent 1, and so on up to continent 6:
            // seven groups with a title after each of the first six.
            mCountryDataList.Clear();

            // Every group uses CountryData.MaxNumPerLine as its row width, so all rows in the list
            // share one maximum length.
            OrderCountryData(CountryData.MaxNumPerLine, 0);
            AddTitleToCountryData("1300026");

            OrderCountryData(CountryData.MaxNumPerLine, 1);
            AddTitleToCountryData("1300027");

            OrderCountryData(CountryData.MaxNumPerLine, 2);
            AddTitleToCountryData("1300028");

            OrderCountryData(CountryData.MaxNumPerLine, 3);
            AddTitleToCountryData("1300029");

            OrderCountryData(CountryData.MaxNumPerLine, 4);
            AddTitleToCountryData("1300030");

            OrderCountryData(CountryData.MaxNumPerLine, 5);
            AddTitleToCountryData("1300031");

            OrderCountryData(CountryData.MaxNumPerLine, 6);
        }
        void AddTitleToCountryData(string titleText)
        {
            // A title node has isTitle set and holds only the text passed in; no countries are
            // added to its list.
            CountryData countrydatanode = new CountryData();
            countrydatanode.isTitle = true;
            countrydatanode.titleText = titleText;
            mCountryDataList.Add(countrydatanode);
        }

        void OrderCountryData(int maxNumPerLine, int theContinentId)
        {
            // IDs are copied into a new list so the loop indexes a fixed snapshot; countries enter
            // rows in this list's order, filtered to the requested continent.
            List<uint> keyscountry = new List<uint>(DataContainer<uint, Country>.Instance.IDs);
            Country eachcountry = null;
            CountryData eachcountrydatanode = null;
            int nodenum = -1;

            if (keyscountry != null && keyscountry.Count > 0)
            {
                for (int i = 1; i < keyscountry.Count; i++)
                {
                    eachcountry = DataContainer<uint, Country>.Instance[keyscountry[i]];
                    if (eachcountry != null && eachcountry.ContinentId == theContinentId)
                    {
                        // nodenum holds the index of the last country placed in the current row,
                        // -1 before any; a new row starts on the first match or once the row is
                        // full. Example with width 4 and six matches: nodenum runs 0,1,2,3, then a
                        // new row takes the last two. With no matches no row is added at all.
                        if (nodenum == -1 || nodenum == maxNumPerLine - 1)
                        {
                            eachcountrydatanode = new CountryData();
                            mCountryDataList.Add(eachcountrydatanode);
                            eachcountrydatanode.isTitle = false;
                            nodenum = -1;
                        }
                        eachcountrydatanode.coutryDataList.Add(eachcountry);
                        nodenum++;
                    }
                }
            }
        }

        /// <summary>
        /// 加载每日副本购买次数
        /// </summary>
        void LoadDailyCopyPurchaseTimes(uint dailycopyid)
        {
            // Copies the stored purchases-made count into the dictionary, 0 if never stored,
            // inserting or overwriting so it can run again for the same copy. The dictionary is
            // keyed by the formatted PlayerPrefs key string, not by the copy ID.
            uint id = dailycopyid;
            string key = string.Format(mFormatDailyCopyPurchaseTimes, id);
            int purchasenum = PlayerPrefs.GetInt(key, 0);
            if (!mDailyCopyPurchaseTimesDir.ContainsKey(key))
            {
                mDailyCopyPurchaseTimesDir.Add(key, purchasenum);
            }
            else
            {
                mDailyCopyPurchaseTimesDir[key] = purchasenum;
            }
        }
        /// <summary>
        /// 重置每日副本
        /// </summary>
        public bool CheckAndResetDailyCopy(uint dailycopyid)
        {
            //每日副本更新时间
            string dailycopyprefs = string.Format(mFormatDialyCopyLastResetTime, dailycopyid);
            //每日副本
            DailyCopy dailycopy = DataContainer<uint, DailyCopy>.Instance.Items[dailycopyid];
            //每日副本的更新时间
            int[] arrayDailyCopyResetTime = Array.ConvertAll<string, int>(dailycopy.ResetCopyTime.Split(':'), delegate (string old) { return int.Parse(old); });
            //更新时间保存的值
            DateTime dateTimeSaved = DateTime.Parse(PlayerPrefs.GetString(dailycopyprefs, "01/01/1990 00:00:00"), CultureInfo.InvariantCulture);            

            // A reset needs the current time to be more than 1 ms past the saved time and on a
            // different calendar date. Example: saved on the previous day, now any hour today
            // gives a reset; saved today gives none, even after the reset hour; a clock moved back
            // to an earlier day gives a negative span and no reset. A missing saved key falls back
            // to a fixed string, so the first call resets. The config must hold this ID, and
            // ResetCopyTime must split on ':' into at least two integers.
            bool bReset = ((GameTimeManager.Instance.Now - dateTimeSaved).TotalMilliseconds > 1 && dateTimeSaved.Date != GameTimeManager.Instance.Now.Date);
            if (bReset)
            {
                //获取新的挑战次数
                uint newChallengeTimes = dailycopy.ChallengeTimes;
                // New challenge total is the config ChallengeTimes plus the current VIP level's
                // matching privilege AddAmount, if any; e.g. 3 + 2 = 5. Only copy IDs 1 to 3 have
                // a privilege mapping, so other copies get the plain config value.
                VipConfig_Privilege challengeTimesPrivilege = GetDailyCopyPrivilege(true, dailycopyid);
                if (challengeTimesPrivilege != null)
                {
                    newChallengeTimes += challengeTimesPrivilege.AddAmount;
                }
                //获取新的购买次数
                uint newPurchaseTimes = dailycopy.PurchaseTimes;
                VipConfig_Privilege purchaseTimesPrivilege = GetDailyCopyPrivilege(false, dailycopyid);
                if (purchaseTimesPrivilege != null)
                {
                    newPurchaseTimes += purchaseTimesPrivilege.AddAmount;
                }
                // Overwrites both remaining counters in PlayerPrefs and in memory, so challenges
                // and purchases left over from the previous day do not carry over.
                UpdateLocalDailyCopyData(dailycopyid, newChallengeTimes, newPurchaseTimes, true);
                // The purchases-made counter also goes back to 0 for the new day.
                ResetPurchaseTimes(dailycopyid);
                DateTime now = GameTimeManager.Instance.Now;
                int hour = arrayDailyCopyResetTime[0];
                int minute = arrayDailyCopyResetTime[1];
                // Saves today's date with the config's reset hour and minute, zero-padded, seconds
                // 0, in month/day/year order, the order the InvariantCulture parse above reads;
                // since the stored date is today, the next reset waits for a later date.
                PlayerPrefs.SetString(dailycopyprefs, string.Format("{0}/{1}/{2} {3:D2}:{4:D2}:{5:D2}", now.Month, now.Day, now.Year, hour, minute, 0));

                //重置PVP挑战次数
                if (GameDataManager.Instance.PvpNum != GameDataManager.Instance.MaxPvpNum)
                {
                    // The PVP count is refilled to MaxPvpNum whenever any daily copy resets, and
                    // written only when it differs; the stored value comes from the mMaxPvpNum
                    // field.
                    GameDataManager.Instance.PvpNum = GameDataManager.Instance.MaxPvpNum;
                    PlayerPrefs.SetInt(mFormatPvpCopyChallengeRecord, (int)mMaxPvpNum);
                }
            }
            // True tells the caller the counters were refilled on this call.
            return bReset;
        }
        void ResetPurchaseTimes(uint dailycopyid)
        {
            // Zeroes the stored count and inserts or overwrites the dictionary entry so both
            // stores hold 0.
            string key = string.Format(mFormatDailyCopyPurchaseTimes, dailycopyid);
            PlayerPrefs.SetInt(key, 0);
            if (!mDailyCopyPurchaseTimesDir.ContainsKey(key))
            {
                mDailyCopyPurchaseTimesDir.Add(key, 0);
            }
            else
            {
                mDailyCopyPurchaseTimesDir[key] = 0;
            }
        }
        void UpdateLocalDailyCopyDataForVip()
        {
            // Applies a VIP level change to each daily copy's remaining counters by adding the
            // difference between the current and previous level's privilege amounts. Example: 1
            // challenge left, previous amount 2, current amount 4 gives 1 + (4 - 2) = 3. When the
            // current level has no matching privilege the stored count is kept as it is, even if
            // the previous level had one.
            Dictionary<uint, DailyCopy> _dailycopydatadir = DataContainer<uint, DailyCopy>.Instance.Items;
            foreach (KeyValuePair<uint, DailyCopy> _dailycopydatapair in _dailycopydatadir)
            {
                uint dailycopyid = _dailycopydatapair.Key;
                uint prechallengetimes = 0;
                uint prepurchasetimes = 0;
                VipConfig_Privilege prechallengetimesprivilege = GetPreDailyCopyPrivilege(true, dailycopyid);
                if (prechallengetimesprivilege != null)
                {
                    prechallengetimes = prechallengetimesprivilege.AddAmount;
                }
                VipConfig_Privilege prepurchasetimesprivilege = GetPreDailyCopyPrivilege(false, dailycopyid);
                if (prepurchasetimesprivilege != null)
                {
                    prepurchasetimes = prepurchasetimesprivilege.AddAmount;
                }

                string _countingkey = string.Format(mFormatDailyCopyChallengeRecord, dailycopyid);
                string _promptingkey = string.Format(mFormatDailyCopyPurchaseRecord, dailycopyid);
                uint lastchallengetimes = (uint)PlayerPrefs.GetInt(_countingkey, 0);
                uint lastpurchasetimes = (uint)PlayerPrefs.GetInt(_promptingkey, 0);
                uint thechallengetimes = lastchallengetimes;
                VipConfig_Privilege challengetimesprivilege = GetDailyCopyPrivilege(true, dailycopyid);
                if (challengetimesprivilege != null)
                {
                    thechallengetimes += challengetimesprivilege.AddAmount - prechallengetimes;
                }
                uint thepurchasetimes = lastpurchasetimes;
                VipConfig_Privilege purchasetimesprivilege = GetDailyCopyPrivilege(false, dailycopyid);
                if (purchasetimesprivilege != null)
                {
                    thepurchasetimes += purchasetimesprivilege.AddAmount - prepurchasetimes;
                }
                // Passing true writes the adjusted counts to PlayerPrefs as well as to the
                // dictionaries.
                UpdateLocalDailyCopyData(dailycopyid, thechallengetimes, thepurchasetimes, true);
            }
        }
        VipConfig_Privilege GetPrePvpCopyPrivilege(bool getchallengetimes)
        {
            VipConfig_Privilege thisvipprivilege = null;
            // Looks up the VipConfig of mVipInfo.PreLevel and gathers its privileges, skipping ID
            // 0 entries and IDs with no config; Find returns the first PVP challenge or purchase
            // privilege, or null when none matches.
            VipConfig presetting = DataContainer<uint, VipConfig>.Instance[mVipInfo.PreLevel];
            List<VipConfig_Privilege> _tmpprivilegelist = new List<VipConfig_Privilege>();
            foreach (uint _privilegeid in presetting.PrivilegeIDList)
            {
                if (_privilegeid.Equals(0))
                {
                    continue;
                }
                VipConfig_Privilege _privilegeres = DataContainer<uint, VipConfig_Privilege>.Instance[_privilegeid];
                if (_privilegeres != null)
                {
                    _tmpprivilegelist.Add(_privilegeres);
                }
            }
            thisvipprivilege = _tmpprivilegelist.Find((VipConfig_Privilege _privilege) => { return _privilege.Type.Equals((uint)(getchallengetimes ? (EVipPrivilegeType.PVPCopyChallengeTimes) : (EVipPrivilegeType.PVPCopyPurchaseTimes))); });
            return thisvipprivilege;
        }

        /// <summary>
        /// 获取之前的副本次数购买特权
        /// </summary>
        /// <param name="getchallengetimes">true为获取挑战次数特权，false为获取购买次数特权</param>
        /// <param name="dailycopyid">副本ID</param>
        /// <returns></returns>
        VipConfig_Privilege GetPreDailyCopyPrivilege(bool getchallengetimes, uint dailycopyid)
        {
            VipConfig_Privilege thisvipprivilege = null;
            VipConfig presetting = DataContainer<uint, VipConfig>.Instance[mVipInfo.PreLevel];
            List<VipConfig_Privilege> _tmpprivilegelist = new List<VipConfig_Privilege>();
            foreach (uint _privilegeid in presetting.PrivilegeIDList)
            {
                if (_privilegeid.Equals(0))
                {
                    continue;
                }
                VipConfig_Privilege _privilegeres = DataContainer<uint, VipConfig_Privilege>.Instance[_privilegeid];
                if (_privilegeres != null)
                {
                    _tmpprivilegelist.Add(_privilegeres);
                }
            }
            // Copy IDs 1, 2 and 3 map to the CopyLevel, PlayerCopy and PetCopy privilege pairs;
            // any other ID falls through, returns null and so gets no VIP change.
            switch (dailycopyid)
            {
                case 1:
                    thisvipprivilege = _tmpprivilegelist.Find((VipConfig_Privilege _privilege) => { return _privilege.Type.Equals((uint)(getchallengetimes ? (EVipPrivilegeType.CopyLevelChallengeTimes) : (EVipPrivilegeType.CopyLevelPurchaseTimes))); });
                    break;
                case 2:
                    thisvipprivilege = _tmpprivilegelist.Find((VipConfig_Privilege _privilege) => { return _privilege.Type.Equals((uint)(getchallengetimes ? (EVipPrivilegeType.PlayerCopyChallengeTimes) : (EVipPrivilegeType.PlayerCopyPurchaseTimes))); });
                    break;
                case 3:
                    thisvipprivilege = _tmpprivilegelist.Find((VipConfig_Privilege _privilege) => { return _privilege.Type.Equals((uint)(getchallengetimes ? (EVipPrivilegeType.PetCopyChallengeTimes) : (EVipPrivilegeType.PetCopyPurchaseTimes))); });
                    break;
            }
            return thisvipprivilege;
        }

        /// <summary>
        /// 获取当前的副本次数购买特权
        /// </summary>
        /// <param name="getchallengetimes">true为获取挑战次数特权，false为获取购买次数特权</param>
        /// <param name="dailycopyid">副本ID</param>
        /// <returns></returns>
        VipConfig_Privilege GetDailyCopyPrivilege(bool getchallengetimes, uint dailycopyid)
        {
            VipConfig_Privilege thisvipprivilege = null;
            // Same ID mapping as GetPreDailyCopyPrivilege, resolved for the current VIP level
            // through GetVipPrivilegeResultByType instead of a previous-level list.
            switch (dailycopyid)
            {
                case 1:
                    thisvipprivilege = GetVipPrivilegeResultByType(getchallengetimes ? (EVipPrivilegeType.CopyLevelChallengeTimes) : (EVipPrivilegeType.CopyLevelPurchaseTimes));
                    break;
                case 2:
                    thisvipprivilege = GetVipPrivilegeResultByType(getchallengetimes ? (EVipPrivilegeType.PlayerCopyChallengeTimes) : (EVipPrivilegeType.PlayerCopyPurchaseTimes));
                    break;
                case 3:
                    thisvipprivilege = GetVipPrivilegeResultByType(getchallengetimes ? (EVipPrivilegeType.PetCopyChallengeTimes) : (EVipPrivilegeType.PetCopyPurchaseTimes));
                    break;
            }
            return thisvipprivilege;
        }

        /// <summary>
        /// 挑战每日副本
        /// </summary>
        /// <param name="dailycopyid">每日副本ID</param>
        /// <returns></returns>
        public bool ChallengeDailyCopy(uint dailycopyid)
        {
            bool bChallenge = false;
            string _promptkey = string.Format(mFormatDailyCopyChallengeRecord, dailycopyid);
            // Consumes one challenge only if this copy's counter is already in
            // mDailyCopyChallengeRecord, which UpdateLocalDailyCopyData fills, and is above 0.
            // Example: 2 left becomes 1, is stored, and the call returns true; 0 left returns
            // false with nothing written.
            if (mDailyCopyChallengeRecord.ContainsKey(_promptkey) && mDailyCopyChallengeRecord[_promptkey] > 0)
            {
                mDailyCopyChallengeRecord[_promptkey]--;
                PlayerPrefs.SetInt(_promptkey, (int)mDailyCopyChallengeRecord[_promptkey]);
                bChallenge = true;
            }
            return bChallenge;
        }

        /// <summary>
        /// 购买每日副本
        /// </summary>
        /// <param name="dailycopyid"></param>
        /// <returns></returns>
        public bool PurchaseDailyCopy(uint dailycopyid)
        {
            bool bPurchase = false;
            string _countdownkey = string.Format(mFormatDailyCopyPurchaseRecord, dailycopyid);
            string _countingkey = string.Format(mFormatDailyCopyChallengeRecord, dailycopyid);
            // Needs a remaining purchase and a loaded challenge counter; one purchase turns into
            // one extra challenge, e.g. purchases 1 to 0 and challenges 0 to 1, each persisted at
            // once.
            if (mDailyCopyPurchaseRecord.ContainsKey(_countdownkey) && mDailyCopyPurchaseRecord[_countdownkey] > 0 && mDailyCopyChallengeRecord.ContainsKey(_countingkey))
            {
                mDailyCopyPurchaseRecord[_countdownkey]--;
                PlayerPrefs.SetInt(_countdownkey, (int)mDailyCopyPurchaseRecord[_countdownkey]);
                mDailyCopyChallengeRecord[_countingkey]++;
                PlayerPrefs.SetInt(_countingkey, (int)mDailyCopyChallengeRecord[_countingkey]);
                // Also counts the purchase in the separate purchases-made counter, which
                // CheckAndResetDailyCopy sets back to 0.
                CostPurchaseTimes(dailycopyid);
                bPurchase = true;
            }
            return bPurchase;
        }
        /// <summary>
        /// 消耗购买次数
        /// </summary>
        /// <param name="dailycopyid"></param>
        void CostPurchaseTimes(uint dailycopyid)
        {
            string key = string.Format(mFormatDailyCopyPurchaseTimes, dailycopyid);
            // Increments from the PlayerPrefs value rather than the dictionary, and the dictionary
            // follows it; a missing key counts as 0, giving 1 after the first purchase.
            int purchasenum = PlayerPrefs.GetInt(key, 0);
            PlayerPrefs.SetInt(key, purchasenum + 1);
            if (mDailyCopyPurchaseTimesDir.ContainsKey(key))
            {
                mDailyCopyPurchaseTimesDir[key] = purchasenum + 1;
            }
            else
            {
                mDailyCopyPurchaseTimesDir.Add(key, purchasenum + 1);
            }
        }

        /// <summary>
        /// 更新本地每日副本参数值
        /// </summary>
        /// <param name="dailycopyid"></param>
        void UpdateLocalDailyCopyData(uint dailycopyid, uint challengeTimes, uint purchaseTimes, bool resetDailyCopy = false)
        {
            string countingkey = string.Format(mFormatDailyCopyChallengeRecord, dailycopyid);
            string promptingkey = string.Format(mFormatDailyCopyPurchaseRecord, dailycopyid);
            // With resetDailyCopy false only the dictionaries change; both callers shown pass
            // true, so they persist too. Both dictionaries use the formatted PlayerPrefs key
            // strings as keys, which ChallengeDailyCopy and PurchaseDailyCopy rebuild the same
            // way.
            if (resetDailyCopy)
            {
                PlayerPrefs.SetInt(countingkey, (int)challengeTimes);
                PlayerPrefs.SetInt(promptingkey, (int)purchaseTimes);
            }
            if (mDailyCopyChallengeRecord.ContainsKey(countingkey))
            {
                mDailyCopyChallengeRecord[countingkey] = challengeTimes;
            }
            else
            {
                mDailyCopyChallengeRecord.Add(countingkey, challengeTimes);
            }
            if (mDailyCopyPurchaseRecord.ContainsKey(promptingkey))
            {
                mDailyCopyPurchaseRecord[promptingkey] = purchaseTimes;
            }
            else
            {
                mDailyCopyPurchaseRecord.Add(promptingkey, purchaseTimes);
            }
        }
        /// <summary>
        /// 更新本地当前每日金币装备副本的奖励下标
        /// </summary>
        /// <param name="idx"></param>
        public void UpdateNextDailyCopyOfEquipToBeChallengedIdx(uint idx)
        {
            //保存
            mNextDailyCopyOfEquipToBeChallenged = idx;
            // The field and PlayerPrefs are written together so a later read of the stored int
            // matches the field; the uint is cast to int for storage.
            PlayerPrefs.SetInt(mNextDailyCopyOfEquipToBeChallengedKey, (int)idx);
        }

        /// <summary>
        /// 更新本地当前击杀BOSS掉落金币副本的索引
        /// </summary>
        /// <param name="idx"></param>
        public void UpdateNextDailyCopyOfKillBossGetSpecialCoinToBeChallengedIdx(uint idx)
        {
            //保存
            mNextDailyCopyOfKillBossGetSpecialCoinToBeChallenged = idx;
            // Same field-plus-PlayerPrefs write for the kill-boss index, under the key held in
            // mNextDialyCopyOfKillBossGetSpecialCoinToBeChallengedKey.
            PlayerPrefs.SetInt(mNextDialyCopyOfKillBossGetSpecialCoinToBeChallengedKey, (int)idx);
        }

        /// <summary>
        /// 更新本地金币装备副本的首杀奖励状态
        /// </summary>
        /// <param name="idx"></param>
        public void UpdateCurDailyCopyOfEquipFirstPassRewardIdx(uint idx)
        {
            //保存
            mCurDailyCopyOfEquipFirstPassRewardIdx = idx;
            // Same write for the first-pass reward index, stored under
            // mNextDailyCopyOfEquipFirstPassRewardIdxKey.
            PlayerPrefs.SetInt(mNextDailyCopyOfEquipFirstPassRewardIdxKey, (int)idx);
        }



        /* 最近看视频的时间 */
        public void SetLastPlayVideoTime(int index)
        {
            switch (index)
            {
                case 1://passLevel
                    // Now is saved with ToString, which uses the current culture's format;
                    // ParseVideoTime reads it back with that culture first. An index outside 1 to
                    // 5 writes nothing.
                    PlayerPrefs.SetString("LastGoldPlayVideoTime", GameTimeManager.Instance.Now.ToString());
                    break;
                case 2://buyshop
                    PlayerPrefs.SetString("LastDiamondPlayVideoTime", GameTimeManager.Instance.Now.ToString());
                    break;
                case 3://free heal
                    PlayerPrefs.SetString("LastLevelReady0PlayVideoTime", GameTimeManager.Instance.Now.ToString());
                    break;
                case 4://free gold
                    PlayerPrefs.SetString("LastLevelReady1PlayVideoTime", GameTimeManager.Instance.Now.ToString());
                    break;
                case 5://free diamond
                    PlayerPrefs.SetString("LastLevelReady2PlayVideoTime", GameTimeManager.Instance.Now.ToString());
                    break;
            }
            // Reloading right after the write keeps the matching field equal to what was stored,
            // so CanPlayVideo sees the new time at once.
            LoadLastPlayVideoTime(index);
        }
        /// <summary>
        /// 读取最近一次看视频的时间
        /// </summary>
        public void LoadLastPlayVideoTime(int index)
        {
            switch (index)
            {
                case 1://passLevel
                    // Each slot reads its own key, falling back to the same fixed default string
                    // that ResetLastPlayVideoTime writes; an index outside 1 to 5 leaves all five
                    // fields unchanged.
                    lastGoldPlayVideoTime = ParseVideoTime(PlayerPrefs.GetString("LastGoldPlayVideoTime", "6/19/1925 6:47:33 PM"));
                    break;
                case 2://buyshop
                    lastDiamondPlayVideoTime = ParseVideoTime(PlayerPrefs.GetString("LastDiamondPlayVideoTime", "6/19/1925 6:47:33 PM"));
                    break;
                case 3://free heal
                    lastLevelReady0PlayVideoTime = ParseVideoTime(PlayerPrefs.GetString("LastLevelReady0PlayVideoTime", "6/19/1925 6:47:33 PM"));
                    break;
                case 4://free gold
                    lastLevelReady1PlayVideoTime = ParseVideoTime(PlayerPrefs.GetString("LastLevelReady1PlayVideoTime", "6/19/1925 6:47:33 PM"));
                    break;
                case 5://free diamond
                    lastLevelReady2PlayVideoTime = ParseVideoTime(PlayerPrefs.GetString("LastLevelReady2PlayVideoTime", "6/19/1925 6:47:33 PM"));
                    break;
            }
        }
        private static DateTime ParseVideoTime(string value)
        {
            DateTime result;
            // The current culture is tried first because SetLastPlayVideoTime writes with it; if
            // that fails the invariant culture is tried, and DateTime.Parse throws FormatException
            // when that fails too.
            if (DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
            {
                return result;
            }
            return DateTime.Parse(value, CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// 重置视频的冷却时间
        /// </summary>
        void ResetLastPlayVideoTime()
        {
            // Writes the default string to all five slots; the fields keep their old values until
            // LoadLastPlayVideoTime runs for each index.
            PlayerPrefs.SetString("LastGoldPlayVideoTime", "6/19/1925 6:47:33 PM");
            PlayerPrefs.SetString("LastDiamondPlayVideoTime", "6/19/1925 6:47:33 PM");
            PlayerPrefs.SetString("LastLevelReady0PlayVideoTime", "6/19/1925 6:47:33 PM");
            PlayerPrefs.SetString("LastLevelReady1PlayVideoTime", "6/19/1925 6:47:33 PM");
            PlayerPrefs.SetString("LastLevelReady2PlayVideoTime", "6/19/1925 6:47:33 PM");
        }
        /// <summary>
        /// 检测是不是可以看视频
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool CanPlayVideo(int index)
        {
            bool canplay = false;
            DateTime thetime = GameTimeManager.Instance.Now;
            DateTime thelastint;
            // For an index outside 1 to 5 the last time stays default(DateTime) and the limit
            // stays 0.
            thelastint = new DateTime();
            int ttimelimit = 0;
            switch (index)
            {
                case 1://passLevel
                    thelastint = lastGoldPlayVideoTime;
                    ttimelimit = 46;
                    break;
                case 2://buyshop
                    thelastint = lastDiamondPlayVideoTime;
                    ttimelimit = 20;
                    break;
                case 3://free heal
                    thelastint = lastLevelReady0PlayVideoTime;
                    ttimelimit = 20;
                    break;
                case 4://free gold
                    thelastint = lastLevelReady1PlayVideoTime;
                    ttimelimit = 20;
                    break;
                case 5://free diamond
                    thelastint = lastLevelReady2PlayVideoTime;
                    ttimelimit = 20;
                    break;
            }
            // The limit times 60 and the whole minutes since the last watch go to HaveRemainTime;
            // when it returns true the video is refused, otherwise allowed. Example: slot 2 passes
            // 20 * 60 = 1200 along with the minute gap.
            if (HaveRemainTime(ttimelimit * 60, GetMinutesFrom2Datetime(thelastint, thetime)))
            {
                canplay = false;
            }
            else
            {
                canplay = true;
            }
            return canplay;
        }
        /// <summary>
        /// 获取2个Datetime之间的分钟
        /// </summary>
        /// <param name="smaller"></param>
        /// <param name="bigger"></param>
        /// <returns></returns>
        public int GetMinutesFrom2Datetime(DateTime smaller, DateTime bigger)
        {
            int re;
            TimeSpan time = bigger - smaller;
            // Whole minutes only: seconds and smaller are dropped. Example: 1 day 2 h 5 min 40 s
            // gives 1440 + 120 + 5 = 1565. If smaller is later than bigger, the TimeSpan parts are
            // negative and so is the result.
            re = time.Days * 24 * 60 + time.Hours * 60 + time.Minutes;
            return re;
        }
    }
}
