/*
 * Runs the victory settlement screen. SetGameResult records the player's growth level and
 * experience, adds any VIP bonus to the gold total, and grants the level's currency and drop
 * items, spawning a goods widget for each grant. It then records the growth level and experience
 * again. Update, called with a tick delta, animates the gold label and the experience bar. Both
 * animations wait for mSetGameResultFinished and pause while the player-upgrade window is visible,
 * and the bar broadcasts ShowPlayerUpgrade when it finishes. Either click button sends the
 * main-city message and closes the window, which destroys the widgets held in goodslist.
 */
using System;
using System.Collections.Generic;

namespace BeldeVia
{
    public class WndSettlement_Victory : Window<WndSettlement_Victory>
    {
        private UILabel mLabelVictoryGold;
        private UISprite mSpriteVictoryExpFill;
        private UIGrid mGridVictoryItem;

        private float mCurTime;
        private float mTotalTime;
        private uint mCurGold;
        /// <summary>
        /// Target of the gold label animation. SetGameResult may raise it with a VIP bonus, then
        /// sets it to zero for level types that pay it out as an item.
        /// </summary>
        private uint mTotalGold;
        private uint mCurIntegral;
        private uint mTotalIntegral;

        /// <summary>
        /// Growth level and experience recorded before any reward is granted. The per-tick bar
        /// animation compares the growth level with mCurrentGrowthLv to choose how to animate.
        /// </summary>
        private uint mBeforeAddExpGrowthLv;
        private uint mExpValBeforeAddExp;
        private uint mExpValCurrent;
        private uint mCurrentGrowthLv;
        /// <summary>
        /// Growth level the bar animation is showing now. It starts at the pre-battle level and
        /// goes up by one each time the bar fills during a multi-level rise.
        /// </summary>
        private uint mCurrentGrouwthLvIdx;

        /// <summary>
        /// Float value that the gold label eases toward mTotalGold; it is cut to an int for display
        /// on each tick.
        /// </summary>
        private float mGoldForDynamicShow;

        /// <summary>
        /// Set only at the end of SetGameResult. Both animations return early until then, so a tick
        /// before the result is known does nothing.
        /// </summary>
        private bool mSetGameResultFinished;
        /// <summary>
        /// These latches end each animation when it reaches its target. Nothing in this class
        /// clears them, so each animation completes only once.
        /// </summary>
        private bool mStopUpdateGold;
        private bool mStopUpdateExpBar;

        /// <summary>
        /// Lerp factor per unit of fTick for the experience bar. The fill to full, once per level,
        /// uses twice this value.
        /// </summary>
        private float mExpBarFillSpd = 2f;
        private float mExpbarCurSpd;
        private float mGoldAddSpd = 1.1f;

        private List<ItemVictorySettlementGoods> goodslist = new List<ItemVictorySettlementGoods>();

        public WndSettlement_Victory()
        {
        }

        public override string PrefabName
        {
            get
            {
                return "WndSettlement_Victory";
            }
        }

        protected override bool OnOpen()
        {
            // Controls are looked up before base.OnOpen. Any existing revive window is hidden.
            RegisterControl();

            if (Window<WndRevive>.Exist)
            {
                Window<WndRevive>.Instance.Hide();
            }
            return base.OnOpen();
        }

        private void RegisterControl()
        {
            mLabelVictoryGold = Label("Label_Victory_Gold");
            mSpriteVictoryExpFill = Sprite("Sprite_Victory_ExpFill");
            mGridVictoryItem = Grid("Grid_Victory_Item");
        }

        // time: 战斗时长
        public void SetGameResult(float time, uint integral, uint gold)
        {
            // The call order below matters. The VIP bonus must reach mTotalGold before the payout
            // spends it, and the two level snapshots come before and after the steps that grant
            // rewards.
            mCurTime = 0f;
            mCurGold = 0;
            mCurIntegral = 0;
            mTotalTime = time;
            mTotalGold = gold;
            mTotalIntegral = integral;

            Window<WndPlayerUpgrade>.Instance.ControlShow = true;

            Singleton<AudioManager>.Instance.Play("Audio_BGM_Win", true);

            GetLevelInfoBeforeAddExp();
            UseVipPrivilege();
            // Runs after UseVipPrivilege, so the amount granted includes the bonus.
            GetLevelDropDiamondAndGold();
            ShowSpoils();
            GetCurrentLevelInfo();
            UpdatePanel();

            // Set last, so Update never animates toward totals that are only half computed.
            mSetGameResultFinished = true;
        }

        private void GetLevelInfoBeforeAddExp()
        {
            mBeforeAddExpGrowthLv = Singleton<GameDataManager>.Instance.Player.ID__PLAYER_GROWTH_LV;
            mExpValBeforeAddExp = Singleton<GameDataManager>.Instance.PlayerExp;
            mCurrentGrouwthLvIdx = mBeforeAddExpGrowthLv;
            // The uint argument selects the overload that sets the fill at once, not the per-tick
            // animation UpdateExpBar(float).
            UpdateExpBar(mBeforeAddExpGrowthLv);
        }

        // 加经验前的经验展示
        private void UpdateExpBar(uint growthlv)
        {
            // With no current level, the fill is just CurrentExp / Exp.
            if (Singleton<GameDataManager>.Instance.Player.CurrentLevel <= 0)
            {
                mSpriteVictoryExpFill.fillAmount = (float)Singleton<GameDataManager>.Instance.Player.CurrentExp / 
                                                   (float)Singleton<GameDataManager>.Instance.Player.Exp;
            }
            else
            {
                // If the requested growth level is past the player's LevelGrowthIndex, the row one
                // below it is the base. The fill always uses the player's current CurrentExp and
                // Exp.
                if (growthlv > Singleton<GameDataManager>.Instance.Player.LevelGrowthIndex)
                {
                    --growthlv;
                }
                BeldeVia.Deploy.PLAYER_GROWTH_LV growthLevel = DataContainer<uint, BeldeVia.Deploy.PLAYER_GROWTH_LV>.Instance.Items[growthlv];

                // Fill is progress within the level. With a base Exp of 100, CurrentExp 150 and
                // Exp 300, it is (150-100)/(300-100) = 0.25.
                mSpriteVictoryExpFill.fillAmount = (float)(Singleton<GameDataManager>.Instance.Player.CurrentExp - growthLevel.Exp) / 
                                                   (float)(Singleton<GameDataManager>.Instance.Player.Exp - growthLevel.Exp);
            }

        }

        private void UseVipPrivilege()
        {
            BeldeVia.Deploy.VipConfig_Privilege vipRes = null;

            // Only ELT_ZDBN and ELT_WuJin levels look up a privilege. Other level types leave
            // vipRes null and the total unchanged.
            if (Singleton<LevelManager>.Instance.LevelType.Equals(ELevelType.ELT_ZDBN))
            {
                vipRes = Singleton<GameDataManager>.Instance.GetVipPrivilegeResultByType(EVipPrivilegeType.DiamondCopyDiamondAddition);
            }
            else if (Singleton<LevelManager>.Instance.LevelType.Equals(ELevelType.ELT_WuJin))
            {
                vipRes = Singleton<GameDataManager>.Instance.GetVipPrivilegeResultByType(EVipPrivilegeType.EndlessCopyGoldAddition);
            }

            if (vipRes != null)
            {
                switch ((EVipRewardType)vipRes.AddType)
                {
                    case EVipRewardType.Num:
                        mTotalGold += vipRes.AddAmount;
                        break;
                    case EVipRewardType.Percent:
                        // The arithmetic is in integers and truncates. 250 gold with AddAmount 15
                        // gives 250 * 15 / 100 = 37, for a total of 287. An AddType other than Num
                        // or Percent adds nothing.
                        mTotalGold += mTotalGold * vipRes.AddAmount / 100;
                        break;
                    default:
                        break;
                }
            }
        }

        private void AddPlayerExp()
        {
            // Below MaxLevel, adds one percent of LevelManager's CurIntegral to PlayerExp,
            // truncated (1250 gives 12), and rebuilds Player from the new total. At MaxLevel
            // nothing changes.
            if (Singleton<GameDataManager>.Instance.Player.CurrentLevel < Singleton<GameDataManager>.Instance.Player.MaxLevel)
            {
                Singleton<GameDataManager>.Instance.PlayerExp += (uint)(Singleton<LevelManager>.Instance.CurIntegral * 0.01f);
                Singleton<GameDataManager>.Instance.Player = new PlayerDataEntity("normal", Singleton<GameDataManager>.Instance.PlayerExp);
            }
        }

        private void GetLevelDropDiamondAndGold()
        {
            // ELT_ZDBN pays the gold total as item "2", and the two special-coin level types pay
            // it as item "332". Both then zero mTotalGold, so the gold label shows 0. Other levels
            // add the gold through AddGold and keep it as the label's target.
            if (Singleton<LevelManager>.Instance.LevelType.Equals(ELevelType.ELT_ZDBN))
            {
                AddItemMap("2", mTotalGold);
                mTotalGold = 0;
            }
            else if (Singleton<LevelManager>.Instance.LevelType.Equals(ELevelType.ELT_KillMonsterGetSpecialCoin) || 
                     Singleton<LevelManager>.Instance.LevelType.Equals(ELevelType.ELT_KillBossGetSpecialCoin))
            {
                // 增加自定义货币
                AddItemMap("332", mTotalGold);
                mTotalGold = 0;
            }
            else
            {
                Singleton<GameDataManager>.Instance.AddGold(mTotalGold);
            }
        }

        private void ShowSpoils()
        {
            goodslist = new List<ItemVictorySettlementGoods>();
            // Each branch adds 1 to one daily-task counter, except the special-coin types.
            // ELT_LSXD also grants any first-pass reward and advances its next-copy index, and
            // ELT_KillBossGetSpecialCoin advances its own. Any type not listed here is handled as
            // a normal level.
            switch (BeldeVia.Singleton<LevelManager>.Instance.LevelType)
            {
                case ELevelType.ELT_LSXD:
                    ShowLieShaXinDongSpoils();
                    GetLieShaXingDongFirstPassReward();
                    UpdateLieShaXingDongData();

                    BeldeVia.Singleton<GameDataManager>.Instance.AddDailyTask(ETaskType.ETT_Hurt, 1u);
                    break;
                case ELevelType.ELT_ZDBN:
                    BeldeVia.Singleton<GameDataManager>.Instance.AddDailyTask(ETaskType.ETT_Battle, 1u);
                    break;
                case ELevelType.ELT_WuJin:
                    BeldeVia.Singleton<GameDataManager>.Instance.AddDailyTask(ETaskType.ETT_Endless, 1u);
                    break;
                case ELevelType.ELT_KillMonsterGetSpecialCoin:
                    // 暂无掉落展示
                    break;
                case ELevelType.ELT_KillBossGetSpecialCoin:
                    ShowKillBossGetSpecialCoinSpoils();
                    UpdateKillBossGetSpecialCoinCopy();
                    break;
                default:
                    ShowNormalLevelSpoils();
                    BeldeVia.Singleton<GameDataManager>.Instance.AddDailyTask(ETaskType.ETT_CommonLevelTimes, 1u);
                    break;
            }
        }

        // 加经验后的经验展示
        private void GetCurrentLevelInfo()
        {
            // Read after all grants. The per-tick bar animation compares it with
            // mBeforeAddExpGrowthLv.
            mCurrentGrowthLv = Singleton<GameDataManager>.Instance.Player.ID__PLAYER_GROWTH_LV;
            mExpValCurrent = Singleton<GameDataManager>.Instance.PlayerExp;
        }

        private void UpdatePanel()
        {
        }

        private void ShowLieShaXinDongSpoils()
        {
            BeldeVia.Deploy.EquipCopy curCopy = DataContainer<uint, BeldeVia.Deploy.EquipCopy>.Instance.Items[BeldeVia.Data.Global.DailyCopyOfEquipIdx];
            List<BeldeVia.Deploy.DropMsg> list = Helper.GetDropItems(curCopy.DropItemProbabilityList);
            GetAndShowSpoils(list);
        }

        private void ShowKillBossGetSpecialCoinSpoils()
        {
            BeldeVia.Deploy.KillBossGetSpecialCoinCopy curCopy = DataContainer<uint, BeldeVia.Deploy.KillBossGetSpecialCoinCopy>.Instance.Items[BeldeVia.Data.Global.DailyCopyOfKillBossGetSpecialCoinIdx];
            List<BeldeVia.Deploy.DropMsg> list = Helper.GetDropItems(curCopy.DropItemProbabilityList);
            GetAndShowSpoils(list);
        }

        private void GetLieShaXingDongFirstPassReward()
        {
            // Grants only when the recorded first-pass index is exactly one below the current copy
            // index. The recorded index is set to this copy before anything is granted.
            if (Singleton<GameDataManager>.Instance.CurDailyCopyOfEquipFirstPassRewardIdx.Equals(BeldeVia.Data.Global.DailyCopyOfEquipIdx - 1))
            {
                BeldeVia.Deploy.EquipCopy curCopy = DataContainer<uint, BeldeVia.Deploy.EquipCopy>.Instance.Items[BeldeVia.Data.Global.DailyCopyOfEquipIdx];
                Singleton<GameDataManager>.Instance.UpdateCurDailyCopyOfEquipFirstPassRewardIdx(BeldeVia.Data.Global.DailyCopyOfEquipIdx);

                List<int> amountlist_overfirstpass = new List<int>();
                List<string> iconlist_overfirstpass = new List<string>();
                // FirstPassRewardIdList and FirstPassRewardNumList are read as parallel lists by
                // index. Each pair is added to the inventory and collected for a single
                // WndGetGoods popup.
                for (int i = 0; i < curCopy.FirstPassRewardIdList.Count; ++i)
                {
                    string id = curCopy.FirstPassRewardIdList[i].ToString();
                    BeldeVia.Deploy.ITEM_MAP item_map = DataContainer<string, BeldeVia.Deploy.ITEM_MAP>.Instance.Items[id];
                    uint value = curCopy.FirstPassRewardNumList[i];

                    iconlist_overfirstpass.Add(id);
                    amountlist_overfirstpass.Add((int)value);

                    Singleton<GameDataManager>.Instance.AddItemMap(id, value);
                }
                Window<WndGetGoods>.Instance.Push(iconlist_overfirstpass, amountlist_overfirstpass, false);
            }
        }

        private void UpdateKillBossGetSpecialCoinCopy()
        {
            if (BeldeVia.Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_KillBossGetSpecialCoin)
            {
                // The index moves to NextId only when the copy just cleared is the one currently
                // due. Clearing any other copy leaves it unchanged.
                if (Singleton<GameDataManager>.Instance.NextDailyCopyOfKillBossGetSpecialCoinToBeChallenged.Equals(BeldeVia.Data.Global.DailyCopyOfKillBossGetSpecialCoinIdx))
                {
                    BeldeVia.Deploy.KillBossGetSpecialCoinCopy CurCopy = DataContainer<uint, BeldeVia.Deploy.KillBossGetSpecialCoinCopy>.Instance.Items[BeldeVia.Data.Global.DailyCopyOfKillBossGetSpecialCoinIdx];
                    BeldeVia.Singleton<GameDataManager>.Instance.UpdateNextDailyCopyOfKillBossGetSpecialCoinToBeChallengedIdx(CurCopy.NextId);
                }
            }
        }

        private void UpdateLieShaXingDongData()
        {
            if (BeldeVia.Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_LSXD)
            {
                // Same rule as the special-coin copy: advance to NextId only when this copy was
                // the one due.
                if (Singleton<GameDataManager>.Instance.NextDailyCopyOfEquipToBeChallenged.Equals(BeldeVia.Data.Global.DailyCopyOfEquipIdx))
                {
                    BeldeVia.Deploy.EquipCopy CurCopy = DataContainer<uint, BeldeVia.Deploy.EquipCopy>.Instance.Items[BeldeVia.Data.Global.DailyCopyOfEquipIdx];
                    BeldeVia.Singleton<GameDataManager>.Instance.UpdateNextDailyCopyOfEquipToBeChallengedIdx(CurCopy.NextId);
                }
            }
        }

        private void ShowNormalLevelSpoils()
        {
            int id = BeldeVia.Data.Global.LevelID;
            var outline = DataContainer<string, BeldeVia.Deploy.Outline>.Instance[id.ToString()];
            // A level with no Outline entry shows and grants no drops.
            if (outline != null)
            {
                List<BeldeVia.Deploy.DropMsg> list = Helper.GetDropItems(outline.MaterialDrop);
                GetAndShowSpoils(list);
            }
        }

        private void GetAndShowSpoils(List<BeldeVia.Deploy.DropMsg> dropretlist)
        {
            // A null or empty drop list grants nothing.
            if (dropretlist == null || dropretlist.Count == 0)
            {
                return;
            }

            List<int> amountlist = new List<int>();
            List<string> iconlist = new List<string>();

            foreach (BeldeVia.Deploy.DropMsg msg in dropretlist)
            {
                string id = msg.DropID;
                uint value = msg.Number;

                AddItemMap(id, value);
            }
        }

        private void AddItemMap(string itemid, uint itemamount)
        {
            // Creates one widget under the item grid and sets its count before InitGoods. It keeps
            // the widget in goodslist for destruction on close, then adds the amount to the
            // player's inventory.
            BeldeVia.Deploy.ITEM_MAP item_map = DataContainer<string, BeldeVia.Deploy.ITEM_MAP>.Instance.Items[itemid];
            
            ItemVictorySettlementGoods goods = new ItemVictorySettlementGoods(item_map, this, mGridVictoryItem.gameObject);
            goods.UpdateGoodsCount(itemamount);
            goods.InitGoods();
            goodslist.Add(goods);

            Singleton<GameDataManager>.Instance.AddItemMap(itemid, itemamount);
         }


        protected override void OnClicked(UnityEngine.GameObject go)
        {
            string name = go.name;
            switch (name)
            {
                case "Sprite_Main":
                    ClickMain();
                    break;
                case "Sprite_Continue":
                    // While NewbieCourseFlagData is below 2301, Continue acts like Main if any
                    // listed newbie-course step can execute. Otherwise it goes through
                    // ClickContinue.
                    if (Singleton<GameDataManager>.Instance.NewbieCourseFlagData < 2301)
                    {
                        if (NewbieCourseManager.Instance.NewbieCourseIsCanExecute_201 
                            || NewbieCourseManager.Instance.NewbieCourseIsCanExecute_401 
                            || NewbieCourseManager.Instance.NewbieCourseIsCanExecute_601 
                            || NewbieCourseManager.Instance.NewbieCourseIsCanExecute_801 
                            || NewbieCourseManager.Instance.NewbieCourseIsCanExecute_901 
                            || NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1201 
                            || NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1401
                            || NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1501
                            || NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1601
                            || NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1701
                            || NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1801
                            || NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1901
                            || NewbieCourseManager.Instance.NewbieCourseIsCanExecute_2101
                            || NewbieCourseManager.Instance.NewbieCourseIsCanExecute_2121
                            || NewbieCourseManager.Instance.NewbieCourseIsCanExecute_2123
                            || NewbieCourseManager.Instance.NewbieCourseIsCanExecute_2201
                            || NewbieCourseManager.Instance.NewbieCourseIsCanExecute_2301)
                        {
                            ClickMain();
                        }
                        else
                        {
                            ClickContinue();
                        }
                    }
                    else
                    {
                        ClickContinue();
                    }
                    break;
                default:
                    break;
            }
        }

        private void ClickContinue()
        {
            // Stores in Global.OpenWindow the type name of the window for this level type, or
            // WndLevel for any other type. It then leaves the same way as ClickMain.
            if (Singleton<LevelManager>.Instance.LevelType.Equals(ELevelType.ELT_ZDBN))
            {
                BeldeVia.Data.Global.OpenWindow = typeof(WndDailyCopyOfDiamond).Name;
            }
            else if (Singleton<LevelManager>.Instance.LevelType.Equals(ELevelType.ELT_LSXD))
            {
                BeldeVia.Data.Global.OpenWindow = typeof(WndDailyCopyOfEquip).Name;
            }
            else if (Singleton<LevelManager>.Instance.LevelType.Equals(ELevelType.ELT_WuJin))
            {
                BeldeVia.Data.Global.OpenWindow = typeof(WndDailyCopyOfEndlessMode).Name;
            }
            else if (Singleton<LevelManager>.Instance.LevelType.Equals(ELevelType.ELT_KillBossGetSpecialCoin))
            {
                BeldeVia.Data.Global.OpenWindow = typeof(WndDailyCopyOfKillBossGetSpecialCoin).Name;
            }
            else if (Singleton<LevelManager>.Instance.LevelType.Equals(ELevelType.ELT_KillMonsterGetSpecialCoin))
            {
                BeldeVia.Data.Global.OpenWindow = typeof(WndDailyCopyOfKillMonsterGetSpecialCoin).Name;
            }
            else
            {
                BeldeVia.Data.Global.OpenWindow = typeof(WndLevel).Name;
            }
            ClickMain();
        }

        private void ClickMain()
        {
            // Sends CMD_ENTERMAINCITY, then closes this window. OnClose destroys the goods
            // widgets.
            Message mainmsg = new Message("CMD_ENTERMAINCITY");
            Singleton<MsgManager>.Instance.SendMessage(mainmsg);
            Close();
        }

        protected override bool OnClose()
        {
            ReleaseAll();
            return base.OnClose();
        }

        private void ReleaseAll()
        {
            // Destroys each widget held in goodslist; the list itself is not cleared.
            foreach (ItemVictorySettlementGoods goods in goodslist)
            {
                goods.Destroy();
            }
        }


        // 各种动效处理
        public void Update(float fTick)
        {
            // Ticks only while the window exists and is visible. The float argument selects the
            // animation overload of UpdateExpBar.
            if (Exist && IsVisible)
            {
                UpdateExpBar(fTick);
                UpdateGoldShow(fTick);
            }
        }

        private void UpdateGoldShow(float fTick)
        {
            if (!mSetGameResultFinished || mStopUpdateGold || (Window<WndPlayerUpgrade>.Exist && Window<WndPlayerUpgrade>.Instance.IsVisible))
            {
                return;
            }
            // Each tick covers a 3 * fTick share of the remaining gap. With a total of 100 and
            // fTick 0.1, the shown value goes 0, 30, 51, 65.7. Lerp clamps its factor, so an fTick
            // of 1/3 or more jumps straight to the total.
            mGoldForDynamicShow = UnityEngine.Mathf.Lerp(mGoldForDynamicShow, mTotalGold, 3f * fTick);
            mLabelVictoryGold.text = ((int)mGoldForDynamicShow).ToString();

            // Within 0.5 of the total, the animation stops and the label shows the exact total.
            if ((mTotalGold - mGoldForDynamicShow) < 0.5f)
            {
                mStopUpdateGold = true;
                mLabelVictoryGold.text = mTotalGold.ToString();
            }
        }

        private void UpdateExpBar(float fTick)
        {
            // While WndPlayerUpgrade is visible, the animation pauses but does not finish.
            if (!mSetGameResultFinished || mStopUpdateExpBar 
                || (Window<WndPlayerUpgrade>.Exist && Window<WndPlayerUpgrade>.Instance.IsVisible))
            {
                return;
            }

            // Multi-level rise: the bar fills to full for each level, resets to 0 and raises
            // mCurrentGrouwthLvIdx. On the final level it eases to the real fraction. From level 3
            // to 5: fill, index 4, fill, index 5, partial fill, stop.
            if (mBeforeAddExpGrowthLv < mCurrentGrowthLv)
            {
                if (mCurrentGrouwthLvIdx <= mCurrentGrowthLv)
                {
                    // The index starts at mBeforeAddExpGrowthLv, which is below mCurrentGrowthLv
                    // in this branch. So this branch runs whenever the index is still below the
                    // final level.
                    if (mCurrentGrouwthLvIdx.Equals(mBeforeAddExpGrowthLv) || mCurrentGrouwthLvIdx < mCurrentGrowthLv)
                    {
                        mSpriteVictoryExpFill.fillAmount = UnityEngine.Mathf.Lerp(mSpriteVictoryExpFill.fillAmount, 1, fTick * mExpBarFillSpd * 2);
                        // Within 0.05 of full counts as full, since Lerp only approaches its
                        // target.
                        if ((1f - mSpriteVictoryExpFill.fillAmount) < 0.05f)
                        {
                            mSpriteVictoryExpFill.fillAmount = 0f;
                            ++mCurrentGrouwthLvIdx;
                        }
                    }
                    else if (mCurrentGrouwthLvIdx.Equals(mCurrentGrowthLv))
                    {
                        uint idx = mCurrentGrouwthLvIdx;

                        // Same base-row rule as UpdateExpBar(uint).
                        if (idx > Singleton<GameDataManager>.Instance.Player.LevelGrowthIndex)
                        {
                            --idx;
                        }

                        BeldeVia.Deploy.PLAYER_GROWTH_LV growthLevel = DataContainer<uint, BeldeVia.Deploy.PLAYER_GROWTH_LV>.Instance.Items[idx];

                        float fillamount = (float)(Singleton<GameDataManager>.Instance.Player.CurrentExp - growthLevel.Exp) / (float)(Singleton<GameDataManager>.Instance.Player.Exp - growthLevel.Exp);
                        mSpriteVictoryExpFill.fillAmount = UnityEngine.Mathf.Lerp(mSpriteVictoryExpFill.fillAmount, fillamount, fTick * mExpBarFillSpd);
                        // The gap is signed, so a bar already above the target also stops at once.
                        // mStopUpdateExpBar latches, so ShowPlayerUpgrade is sent once.
                        if ((fillamount - mSpriteVictoryExpFill.fillAmount) < 0.05f)
                        {
                            mStopUpdateExpBar = true;
                            SendShowPlayerUpgradeMsg();
                            return;
                        }
                    }
                }
            }
            else if (mBeforeAddExpGrowthLv == mCurrentGrowthLv)
            {
                // When the level is unchanged, the bar eases from its starting fill to the current
                // fraction, with a tighter stop threshold of 0.01. If the current level is below
                // the starting one, neither branch runs and the bar does not move.
                uint idx = mCurrentGrouwthLvIdx;

                if (idx > Singleton<GameDataManager>.Instance.Player.LevelGrowthIndex)
                {
                    --idx;
                }

                BeldeVia.Deploy.PLAYER_GROWTH_LV growthLevel = DataContainer<uint, BeldeVia.Deploy.PLAYER_GROWTH_LV>.Instance.Items[idx];
                float fillamount = (float)(Singleton<GameDataManager>.Instance.Player.CurrentExp - growthLevel.Exp) / (float)(Singleton<GameDataManager>.Instance.Player.Exp - growthLevel.Exp);
                mSpriteVictoryExpFill.fillAmount = UnityEngine.Mathf.Lerp(mSpriteVictoryExpFill.fillAmount, fillamount, fTick * mExpBarFillSpd);
                if ((fillamount - mSpriteVictoryExpFill.fillAmount) < 0.01f)
                {
                    mStopUpdateExpBar = true;
                    SendShowPlayerUpgradeMsg();
                    return;
                }
            }
        }

        private void SendShowPlayerUpgradeMsg()
        {
            Message upgrademsg = new Message("ShowPlayerUpgrade");
            Singleton<MsgManager>.Instance.SendMessage(upgrademsg);
        }
    }

}
