/*
 * Runs the victory settlement screen. The caller invokes SetGameResult once after a win. It saves
 * the account, applies any VIP bonus to the gold reward, and credits gold, or in ELT_ZDBN levels
 * item "2". It then grants drops and first-pass rewards by level type and records the player's
 * growth level at the start and end so the bar can animate between them. The per-frame
 * Update(float) then eases the experience bar and the gold label toward their targets. Each shown
 * reward adds a UI object to goodslist, which OnClose destroys.
 */
using UnityEngine;
using BeldeVia.Deploy;
using BeldeVia.Data;
using System.Collections.Generic;

namespace BeldeVia
{
    public class WndSettle_Clear : Window<WndSettle_Clear>
    {
        private UILabel mLabelVictoryGold;
        private UISprite mSpriteVictoryExpFill;
        private UIGrid mGridVictoryItem;

        //经验条和金币增加刷新速度
        private float mExpBarFillSpd = 5f;
        private float mGoldAddSpd = 1.1f;

        //经验和金币
        private float mCurTime;
        private float mTotalTime;
        private uint mCurGold;
        private uint mTotalGold;
        private uint mCurIntegral;
        private uint mTotalIntegral;

        /// <summary>
        /// Growth level and PlayerExp captured by GetLevelInfoBeforeAddExp before any reward is
        /// granted.
        /// </summary>
        private uint mBeforeAddExpGrowthLv;
        private uint mExpValBeforeAddExp;

        private uint mExpValCurrent;
        private uint mCurrentGrowthLv;

        /// <summary>
        /// Growth level whose bar is currently animating. It starts at mBeforeAddExpGrowthLv and
        /// moves up each time UpdateExpBar(float) fills a bar, until it reaches mCurrentGrowthLv.
        /// </summary>
        private uint mCurrentGrouwthLvIdx;

        //临时显示增加的金币
        private float mGoldForDynamicShow;
        //刷新完毕
        private bool mSetGameResultFinished;
        //是否停止金币增长
        private bool mStopUpdateGold;
        //是否停止经验增长
        private bool mStopUpdateExpBar;

        //经验条刷新速度
        private float mExpbarCurSpd;

        //战利品添加后用于显示
        private List<ItemVictorySettlementGoods> goodslist = new List<ItemVictorySettlementGoods>();

        //Vip
        private VipConfig_Privilege privilege;

        public override string PrefabName
        {
            get { return "WndSettle_Clear"; }
        }

        /// <summary>
        /// Controls are looked up first because SetGameResult and the Update path write to them.
        /// </summary>
        protected override bool OnOpen()
        {
            RegisterControl();

            //打开胜利界面就关闭复活界面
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

        /// <summary>
        /// 计算经验
        /// </summary>
        /// <param name="integral">玩家击杀的怪物分数-自己的怪物分数</param>
        /// <param name="gold">奖励金币</param>
        public void SetGameResult(float time, uint integral, uint gold)
        {
            // time and integral are only stored. gold seeds mTotalGold, which the VIP step may
            // raise and the ELT_ZDBN step sets to zero before it is shown.
            mCurTime = 0f;
            mCurGold = 0;
            mCurIntegral = 0;

            mTotalTime = time;
            mTotalGold = gold;
            mTotalIntegral = integral;

            //胜利时立即保存存档
            Singleton<GameDataManager>.Instance.SaveAccountData();

            //播一次音效
            Singleton<AudioManager>.Instance.Play("Audio_BGM_Win", true);

            // Order matters. The starting snapshot must come before any reward, and the VIP bonus
            // must be added before GetLevelDropDiamondAndGold credits mTotalGold.
            // GetCurrentLevelInfo then reads the state the rewards left.
            GetLevelInfoBeforeAddExp();
            UseVipPrivilege();
            GetLevelDropDiamondAndGold();
            ShowSpoils();
            GetCurrentLevelInfo();
            UpdatePanel();

            // Set last, so Update(float) animates nothing until every total and snapshot above is
            // in place.
            mSetGameResultFinished = true;
        }

        //获取加经验之前的等级信息
        private void GetLevelInfoBeforeAddExp()
        {
            mBeforeAddExpGrowthLv = Singleton<GameDataManager>.Instance.Player.ID__PLAYER_GROWTH_LV;
            mExpValBeforeAddExp = Singleton<GameDataManager>.Instance.PlayerExp;

            // The animation index starts at the earlier level. The bar is drawn once at its
            // starting fill through the uint overload.
            mCurrentGrouwthLvIdx = mBeforeAddExpGrowthLv;

            UpdateExpBar(mBeforeAddExpGrowthLv);
        }

        /// <summary>
        /// Draws from the player's current exp; growthlv only picks the table row. At CurrentLevel
        /// 0 or below, the fill is CurrentExp / Exp. Otherwise it is progress past the row's Exp
        /// threshold: threshold 100, CurrentExp 150 and Exp 300 give 50 / 200 = 0.25.
        /// </summary>
        private void UpdateExpBar(uint growthlv)
        {
            if (Singleton<GameDataManager>.Instance.Player.CurrentLevel <= 0)
            {
                mSpriteVictoryExpFill.fillAmount = (float)Singleton<GameDataManager>.Instance.Player.CurrentExp / (float)Singleton<GameDataManager>.Instance.Player.Exp;
            }
            else
            {
                // Indices above Player.LevelGrowthIndex step back one row before the lookup, the
                // same adjustment UpdateExpBar(float) makes.
                uint templateIdx = growthlv;
                if (templateIdx > Singleton<GameDataManager>.Instance.Player.LevelGrowthIndex)
                {
                    templateIdx--;
                }
                PLAYER_GROWTH_LV beforelv = DataContainer<uint, PLAYER_GROWTH_LV>.Instance.Items[templateIdx];
                mSpriteVictoryExpFill.fillAmount = (float)(Singleton<GameDataManager>.Instance.Player.CurrentExp - beforelv.Exp) / (float)(Singleton<GameDataManager>.Instance.Player.Exp - beforelv.Exp);
            }
        }

        /// <summary>
        /// Only ELT_ZDBN and ELT_WuJin look up a privilege; for other level types the field keeps
        /// its previous value. Num adds AddAmount as a flat amount. Percent uses integer division,
        /// so gold 205 at 15 becomes 205 + 3075 / 100 = 235.
        /// </summary>
        private void UseVipPrivilege()
        {
            
            if (Singleton<LevelManager>.Instance.LevelType.Equals(ELevelType.ELT_ZDBN))
            {
                privilege = Singleton<GameDataManager>.Instance.GetVipPrivilegeResultByType(EVipPrivilegeType.DiamondCopyDiamondAddition);
            }
            else if (Singleton<LevelManager>.Instance.LevelType.Equals(ELevelType.ELT_WuJin))
            {
                privilege = Singleton<GameDataManager>.Instance.GetVipPrivilegeResultByType(EVipPrivilegeType.EndlessCopyGoldAddition);
            }
            if (privilege != null)
            {
                switch ((EVipRewardType)privilege.AddType)
                {
                    case EVipRewardType.Num:
                        mTotalGold = mTotalGold + privilege.AddAmount;
                        break;

                    case EVipRewardType.Percent:
                        mTotalGold = mTotalGold + mTotalGold * privilege.AddAmount / 100;
                        break;
                }
            }
        }

        /// <summary>
        /// Below MaxLevel, adds one percent of LevelManager.CurIntegral, truncated (1250 gives 12),
        /// then rebuilds Player from the new total so its level and exp fields follow it.
        /// </summary>
        private void AddPlayerExp()
        {
            if (Singleton<GameDataManager>.Instance.Player.CurrentLevel < Singleton<GameDataManager>.Instance.Player.MaxLevel)
            {
                Singleton<GameDataManager>.Instance.PlayerExp += (uint)(Singleton<LevelManager>.Instance.CurIntegral * 0.01f);
                Singleton<GameDataManager>.Instance.Player = new PlayerDataEntity("normal", Singleton<GameDataManager>.Instance.PlayerExp);
            }
        }

        /// <summary>
        /// In ELT_ZDBN the gold total is granted as item "2" through AddItemMap, which also shows
        /// it in the grid. The total is then set to zero, so the gold label counts to 0. Every
        /// other level type adds it as gold.
        /// </summary>
        private void GetLevelDropDiamondAndGold()
        {
            if (Singleton<LevelManager>.Instance.LevelType.Equals(ELevelType.ELT_ZDBN))
            {
                AddItemMap("2", mTotalGold);//作战宝库副本,获得的金币转换为钻石
                mTotalGold = 0;
            }
            else
            {
                Singleton<GameDataManager>.Instance.AddGold( mTotalGold);//普通金币
            }
        }

        /// <summary>
        /// Starts a new goodslist before any drop is added. Each level type records one daily task.
        /// ELT_LSXD also rolls the copy's drops, grants the first-pass reward and advances the next
        /// copy to challenge. The default branch rolls the normal level's material drops, and
        /// ELT_ZDBN and ELT_WuJin add no drops here.
        /// </summary>
        private void ShowSpoils()
        {
            goodslist = new List<ItemVictorySettlementGoods>();
            switch (Singleton<LevelManager>.Instance.LevelType)
            {
                case ELevelType.ELT_LSXD://猎杀形动副本
                    ShowLieShaXinDongSpoils();
                    GetLieShaXingDongFirstPassReward();
                    UpdateLieShaXingDongData();
                    Singleton<GameDataManager>.Instance.AddDailyTask(ETaskType.ETT_Hurt, 1);//任务，打败伤害数，只限猎杀形动副本
                    break;

                case ELevelType.ELT_ZDBN://作战宝库副本
                    Singleton<GameDataManager>.Instance.AddDailyTask(ETaskType.ETT_Battle, 1);//任务，完成作战宝库次数
                    break;

                case ELevelType.ELT_WuJin://无限深渊副本
                    Singleton<GameDataManager>.Instance.AddDailyTask(ETaskType.ETT_Endless, 1);//任务，完成无限深渊通关关卡数
                    break;
                default:
                    ShowNormalLevelSpoils();
                    Singleton<GameDataManager>.Instance.AddDailyTask(ETaskType.ETT_CommonLevelTimes, 1);//任务，推图关卡
                    break;
            }
        }

        private void GetCurrentLevelInfo()
        {
            mCurrentGrowthLv = Singleton<GameDataManager>.Instance.Player.ID__PLAYER_GROWTH_LV;
            mExpValCurrent = Singleton<GameDataManager>.Instance.PlayerExp;
        }

        private void UpdatePanel()
        {
            
        }

        #region 添加战利品

        //猎杀形动副本通关掉落和首通掉落
        private void ShowLieShaXinDongSpoils()
        {
            // The equipment copy is chosen by Global.DailyCopyOfEquipIdx. Helper.GetDropItems
            // turns its probability list into the drops that are granted and shown.
            EquipCopy equipIitem = DataContainer<uint, EquipCopy>.Instance.Items[Global.DailyCopyOfEquipIdx];
            List<DropMsg> dropretlist = Helper.GetDropItems(equipIitem.DropItemProbabilityList);
            GetAndShowSpoils(dropretlist);
        }

        //获得猎杀形动副本的首通战利品
        private void GetLieShaXingDongFirstPassReward()
        {
            // Grants only when the recorded first-pass index is exactly one below the copy just
            // cleared. With 3 recorded, clearing copy 4 pays and moves the record to 4; replaying
            // copy 3 or 4 afterwards pays nothing.
            if (Singleton<GameDataManager>.Instance.CurDailyCopyOfEquipFirstPassRewardIdx.Equals(Global.DailyCopyOfEquipIdx - 1u))
            {
                //更新副本装备当前最大通关（首通）奖励索引
                EquipCopy data = DataContainer<uint, EquipCopy>.Instance.Items[Global.DailyCopyOfEquipIdx];
                Singleton<GameDataManager>.Instance.UpdateCurDailyCopyOfEquipFirstPassRewardIdx(Global.DailyCopyOfEquipIdx);

                //显示首通奖励
                List<int> countlist = new List<int>();
                List<string> itemidlist = new List<string>();
                // The id and amount lists are read by the same index, so FirstPassRewardNumList
                // must be at least as long as FirstPassRewardIdList. Each pair is credited, and
                // all are collected for a single WndGetGoods push after the loop.
                for (int i = 0; i < data.FirstPassRewardIdList.Count; i++)
                {
                    string itemid = data.FirstPassRewardIdList[i].ToString();
                    ITEM_MAP map = DataContainer<string, ITEM_MAP>.Instance.Items[itemid];
                    uint itemamount = data.FirstPassRewardNumList[i];
                    itemidlist.Add(itemid);
                    countlist.Add((int)itemamount);
                    
                    //添加
                    Singleton<GameDataManager>.Instance.AddItemMap(itemid, itemamount);
                }
                Window<WndGetGoods>.Instance.Push(itemidlist, countlist, false);
            }
        }
        private void UpdateLieShaXingDongData()
        {
            if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_LSXD)
            {
                // The next-to-challenge pointer moves to the copy's NextId only when the copy just
                // cleared is that pointer, so replaying an earlier copy leaves it in place.
                if (Singleton<GameDataManager>.Instance.NextDailyCopyOfEquipToBeChallenged.Equals(Global.DailyCopyOfEquipIdx))
                {
                    EquipCopy data = DataContainer<uint, EquipCopy>.Instance.Items[Global.DailyCopyOfEquipIdx];
                    Singleton<GameDataManager>.Instance.UpdateNextDailyCopyOfEquipToBeChallengedIdx(data.NextId);
                }
            }
        }

        //可重复闯关，可以获得材料的掉落
        private void ShowNormalLevelSpoils()
        {
            // The Outline row is keyed by the level id as a string. A null row means no material
            // drops.
            int iLevelID = Global.LevelID;
            Outline outlinedata = DataContainer<string,Outline>.Instance[iLevelID.ToString()];
            if (outlinedata != null)
            {
                List<DropMsg> dropretlist = Helper.GetDropItems(outlinedata.MaterialDrop);
                GetAndShowSpoils(dropretlist);
            }
        }

        private void GetAndShowSpoils(List<DropMsg> dropretlist)
        {
            if (dropretlist == null || dropretlist.Count == 0)
            {
                return;
            }

            //显示战利品
            List<int> countlist = new List<int>();
            List<string> itemidlist = new List<string>();
            foreach (DropMsg ret in dropretlist)
            {
                string itemid = ret.DropID;
                uint itemamount = ret.Number;
                AddItemMap(itemid, itemamount);
            }
        }
        /// <summary>
        /// Creates one reward entry under the victory grid, sets its count and initialises it. It
        /// records the entry in goodslist so ReleaseAll can destroy it on close, then credits the
        /// item to the inventory.
        /// </summary>
        private void AddItemMap(string itemid, uint itemamount)
        {
            ITEM_MAP map = DataContainer<string, ITEM_MAP>.Instance.Items[itemid];
            ItemVictorySettlementGoods goods = new ItemVictorySettlementGoods(map, this, mGridVictoryItem.gameObject);
            goods.UpdateGoodsCount(itemamount);
            goods.InitGoods();
            goodslist.Add(goods);
            //道具添加
            Singleton<GameDataManager>.Instance.AddItemMap(itemid,itemamount);
        }
        #endregion

        protected override void OnClicked(GameObject go)
        {
            string name = go.name;
            switch (name)
            {
                case "Sprite_Main"://返回主界面按钮
                    ClickMain();
                    break;

                case "Sprite_Continue"://再次闯关
                    // Before the newbie flag reaches 2301, any pending listed tutorial step sends
                    // the player to the main city instead. The break inside the inner if leaves
                    // the switch, so ClickContinue is skipped; otherwise execution falls through
                    // to it.
                    if (Singleton<GameDataManager>.Instance.NewbieCourseFlagData < 2301)//如果新手引导没完成，不能点击再次闯关
                    {
                        if (NewbieCourseManager.Instance.NewbieCourseIsCanExecute_201 ||
                            NewbieCourseManager.Instance.NewbieCourseIsCanExecute_401 ||
                            NewbieCourseManager.Instance.NewbieCourseIsCanExecute_601 ||
                            NewbieCourseManager.Instance.NewbieCourseIsCanExecute_801 ||
                            NewbieCourseManager.Instance.NewbieCourseIsCanExecute_901 ||
                            NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1201 ||
                            NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1401 ||
                            NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1501 ||
                            NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1601 ||
                            NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1701 ||
                            NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1801 ||
                            NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1901 ||
                            NewbieCourseManager.Instance.NewbieCourseIsCanExecute_2101 ||
                            NewbieCourseManager.Instance.NewbieCourseIsCanExecute_2121 ||
                            NewbieCourseManager.Instance.NewbieCourseIsCanExecute_2123 ||
                            NewbieCourseManager.Instance.NewbieCourseIsCanExecute_2201 ||
                            NewbieCourseManager.Instance.NewbieCourseIsCanExecute_2301)
                        {
                            ClickMain();
                            break;
                        }
                    }
                    ClickContinue();
                    break;
                default:
                    break;
            }
        }

        private void ClickContinue()
        {
            // Global.OpenWindow gets the type name of the window that matches the level type, with
            // WndLevel for all others. The main-city exit then follows.
            if (Singleton<LevelManager>.Instance.LevelType.Equals(ELevelType.ELT_ZDBN))
            {
                Global.OpenWindow = typeof(WndDailyCopyOfDiamond).Name;
            }
            else if (Singleton<LevelManager>.Instance.LevelType.Equals(ELevelType.ELT_LSXD))
            {
                Global.OpenWindow = typeof(WndDailyCopyOfEquip).Name;
            }
            else if (Singleton<LevelManager>.Instance.LevelType.Equals(ELevelType.ELT_WuJin))
            {
                Global.OpenWindow = typeof(WndDailyCopyOfEndlessMode).Name;
            }
            else
            {
                Global.OpenWindow = typeof(WndLevel).Name;//普通关卡直接返回章节界面
            }
            ClickMain();
        }

        /// <summary>
        /// Both exits end here: CMD_ENTERMAINCITY goes to MsgManager, and then Close runs OnClose,
        /// which destroys the reward entries.
        /// </summary>
        private void ClickMain()
        {
            //跳转大厅，需要发送消息
            Message ent = new Message("CMD_ENTERMAINCITY");
            Singleton<MsgManager>.Instance.SendMessage(ent);
            Close();
        }

        protected override bool OnClose()
        {
            ReleaseAll();
            return base.OnClose();
        }

        private void ReleaseAll()
        {
            foreach(var v in goodslist)
            {
                v.Destroy();
            }
        }

        public void Update(float fTick)
        {
            // fTick is a float, so these calls bind to the float overloads. UpdateExpBar(uint) is
            // used only for the starting fill.
            if (Window<WndSettle_Clear>.Exist && IsVisible)
            {
                UpdateExpBar(fTick);
                UpdateGoldShow(fTick);
            }
        }

        //更新金币的增长
        private void UpdateGoldShow(float fTick)
        {
            if (!mSetGameResultFinished || mStopUpdateGold)
            {
                return;
            }

            // Both animations pause while WndPlayerUpgrade is visible and resume where they left
            // off.
            if (Window<WndPlayerUpgrade>.Exist && Window<WndPlayerUpgrade>.Instance.IsVisible)
            {
                return;
            }


            if(privilege == null)
            {
                // The shown value moves half the remaining gap per call, regardless of fTick, so
                // its speed follows the frame rate. From 0 toward 220 it shows 110, 165, 192 and
                // so on; once within 0.5, the exact total is written and updates stop. A total of
                // 0, as after an ELT_ZDBN clear, stops on the first call.
                mGoldForDynamicShow = Mathf.Lerp(mGoldForDynamicShow, mTotalGold, 0.5f);
                mLabelVictoryGold.text = ((int)mGoldForDynamicShow).ToString();
                if (mTotalGold - mGoldForDynamicShow < 0.5f)//动态显示差值比较小就停止，显示获得的金币和经验
                {
                    mStopUpdateGold = true;
                    mLabelVictoryGold.text = mTotalGold.ToString();
                }
            }
            else
            {
                mGoldForDynamicShow = Mathf.Lerp(mGoldForDynamicShow, mTotalGold, 0.5f);
                // With a privilege, the label adds a VIP suffix showing CurVipLevel minus 1 and
                // AddAmount, with a percent sign unless AddType is 1.
                mLabelVictoryGold.text = ((int)mGoldForDynamicShow).ToString() + string.Format("(VIP{0}+{1})",Singleton<GameDataManager>.Instance.CurVipLevel-1u, privilege.AddType == 1u ? privilege.AddAmount.ToString() : privilege.AddAmount.ToString()+"%");

                if (mTotalGold - mGoldForDynamicShow < 0.5f)//动态显示差值比较小就停止，显示获得的金币和经验
                {
                    mStopUpdateGold = true;
                    mLabelVictoryGold.text = mTotalGold.ToString() + string.Format("(VIP{0}+{1})", Singleton<GameDataManager>.Instance.CurVipLevel - 1u, privilege.AddType == 1u ? privilege.AddAmount.ToString() : privilege.AddAmount.ToString() + "%");
                }
            }
        }

        //更新经验条增长
        private void UpdateExpBar(float fTick)
        {
            if (!mSetGameResultFinished || mStopUpdateExpBar)
            {
                return;
            }

            if (Window<WndPlayerUpgrade>.Exist && Window<WndPlayerUpgrade>.Instance.IsVisible)
            {
                return;
            }

            // There are three cases by growth level. A rise plays full bars level by level, and an
            // unchanged level eases to the current fraction. A lower current level leaves the bar
            // as it is.
            if (mBeforeAddExpGrowthLv < mCurrentGrowthLv)
            {
                if (mCurrentGrouwthLvIdx <= mCurrentGrowthLv)
                {
                    if (mCurrentGrouwthLvIdx.Equals(mBeforeAddExpGrowthLv) || mCurrentGrouwthLvIdx < mCurrentGrowthLv)
                    {
                        // Lerp's factor is fTick * 5 * 2, clamped to 1; a 0.016 s frame closes
                        // 0.16 of the gap. Within 0.05 of full, the bar empties and the index
                        // moves up. From level 3 to 5 it fills at 3 and at 4, then eases to the
                        // partial fill at 5.
                        mSpriteVictoryExpFill.fillAmount = Mathf.Lerp(mSpriteVictoryExpFill.fillAmount, 1, fTick * mExpBarFillSpd * 2);
                        if (1f - mSpriteVictoryExpFill.fillAmount < 0.05f)//升级当前等级经验条满
                        {
                            mSpriteVictoryExpFill.fillAmount = 0f;
                            mCurrentGrouwthLvIdx++;//增长下一级
                        }
                    }
                    else if (mCurrentGrouwthLvIdx.Equals(mCurrentGrowthLv))
                    {
                        // The target is progress within the final level, computed as in
                        // UpdateExpBar(uint), eased at half the full-bar speed. Updates stop
                        // within 0.05 below the target, or at once if the bar is already past it.
                        uint templateIdx = mCurrentGrouwthLvIdx;
                        if (templateIdx > Singleton<GameDataManager>.Instance.Player.LevelGrowthIndex)
                        {
                            templateIdx--;
                        }
                        PLAYER_GROWTH_LV currentLv = DataContainer<uint, PLAYER_GROWTH_LV>.Instance.Items[templateIdx];
                        float currentlv_exp = (float)(Singleton<GameDataManager>.Instance.Player.CurrentExp - currentLv.Exp) / (float)(Singleton<GameDataManager>.Instance.Player.Exp - currentLv.Exp);
                        mSpriteVictoryExpFill.fillAmount = Mathf.Lerp(mSpriteVictoryExpFill.fillAmount, currentlv_exp, fTick * mExpBarFillSpd);
                        if (currentlv_exp - mSpriteVictoryExpFill.fillAmount < 0.05f)//动态显示差值比较小就停止，显示获得的金币和经验
                        {
                            mStopUpdateExpBar = true;
                            return;
                        }
                    }
                }
            }
            else if (mBeforeAddExpGrowthLv == mCurrentGrowthLv)
            {
                // Same computation as the final level-up step, but the 0.01 threshold makes the
                // bar settle closer to the target.
                uint templateIdx = mCurrentGrouwthLvIdx;
                if (templateIdx > Singleton<GameDataManager>.Instance.Player.LevelGrowthIndex)
                {
                    templateIdx--;
                }
                PLAYER_GROWTH_LV currentLv = DataContainer<uint, PLAYER_GROWTH_LV>.Instance.Items[templateIdx];
                float currentlv_exp = (float)(Singleton<GameDataManager>.Instance.Player.CurrentExp - currentLv.Exp) / (float)(Singleton<GameDataManager>.Instance.Player.Exp - currentLv.Exp);
                mSpriteVictoryExpFill.fillAmount = Mathf.Lerp(mSpriteVictoryExpFill.fillAmount, currentlv_exp, fTick * mExpBarFillSpd);
                if (currentlv_exp - mSpriteVictoryExpFill.fillAmount < 0.01f)//动态显示差值比较小就停止，显示获得的金币和经验
                {
                    mStopUpdateExpBar = true;
                    return;
                }
            }
        }
    }
}
