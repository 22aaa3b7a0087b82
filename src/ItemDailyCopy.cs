/*
 * Shows one daily dungeon entry: its title, description, backgrounds, unlock-stage tip, reward
 * icon, optional pendant, remaining challenge count and a start button. The constructor stores the
 * DailyCopy record, looks up the child widgets, subscribes to messages that show or hide a marker
 * sprite, and binds the static fields. RefreshData then re-reads the daily counters from
 * GameDataManager, works out whether the mode is still locked, and rebinds both dynamic and static
 * data. Clicking the start button opens the detail window that matches the entry's task type.
 * OnDestroy returns the pooled pendant and unsubscribes the four messages registered in the
 * constructor.
 */
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    /// <summary>
    /// 日常副本 Item 
    /// </summary>
    public class ItemDailyCopy : WindowItem
    {
        /* Unity Editor Begin */
        private UILocalize mLabelTitle;
        private UILocalize mLabelDesc;
        private UILabel mLabelChallengeTimes;
        private UILabel mLabelModeUnlockTips;
        private UISprite mSpriteUnlockState;
        private UISprite mSpriteLock;
        private UISprite mSpriteLevelMask;
        private UISprite mSpriteLevelBg;
        private UISprite mSpriteBackground;
        private UISprite mSpriteDropIcon;
        private Transform mPendantContainer;
        
        /// <summary>
        /// Pool and instance for the optional pendant prefab; created at most once per item and
        /// released in OnDestroy.
        /// </summary>
        private ObjectPool mPendantPool;
        private GameObject mPendantObj;
        
        private BoxCollider mButtonBegin;
        /* Unity Editor End */
        private DailyCopy data;
        /// <summary>
        /// Used count read from GameDataManager by RefreshData and shown against the total in the
        /// challenge label.
        /// </summary>
        private uint challengeTimes;    
        private uint purchaseTimes;
        private string mFormatChallengeTimes = "剩余次数{0}/{1}";
        private string mFormatLevelUnLockTips = "通关{0}-{1}解锁";
        /// <summary>
        /// Starts true, so the item counts as locked until RefreshData compares progress with the
        /// unlock condition.
        /// </summary>
        private bool modeIsLocked = true;
        public ItemDailyCopy(DailyCopy data, WindowBase owner, GameObject parent, string rename = null)
            : base(owner, parent, rename)
        {
            this.data = data;
            // Data must be set first because every binding reads it, and the widgets must be found
            // before DataBinding and RefreshData write to them.
            RegisterControl();
            RegisterMsg();
            DataBinding();//数据绑定
            RefreshData();
        }
        public DailyCopy Data
        {
            get { return data; }
            // Assigning a new record does not update the widgets; RefreshData has to be called
            // afterwards.
            set { data = value; }
        }
        public override string PrefabName
        {
            get
            {
                return "ItemDailyCopy";
            }
        }
        private void RegisterMsg()
        {
            // Each message registered here is unregistered with the same handler in UnRegisterMsg,
            // which OnDestroy calls.
            Singleton<MsgManager>.Instance.Register("UI_ShowEquipCopyPoint", OnMessage);
            Singleton<MsgManager>.Instance.Register("UI_ShowDiamondCopyPoint", OnMessage);
            Singleton<MsgManager>.Instance.Register("UI_ShowDailyCopyPoint", OnMessage);
            Singleton<MsgManager>.Instance.Register("UI_HideDailyCopyPoint", OnMessage);
        }
        private void UnRegisterMsg()
        {
            Singleton<MsgManager>.Instance.Unregister("UI_ShowEquipCopyPoint", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("UI_ShowDiamondCopyPoint", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("UI_ShowDailyCopyPoint", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("UI_HideDailyCopyPoint", OnMessage);
        }
        private void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                case "UI_ShowDailyCopyPoint":
                    // The ID argument is unboxed straight to uint, so the sender must box a uint;
                    // only the item whose ID matches shows the marker.
                    uint id = (uint)msg.GetArg("ID");
                    if (id.Equals(data.ID))
                    {
                        mSpriteUnlockState.gameObject.SetActive(true);
                    }
                    break;
                // Equip and diamond messages carry no ID and show the marker on every item of the
                // matching task type.
                case "UI_ShowEquipCopyPoint":
                    if (data.TaskType.Equals((uint)EDailyCopyTaskType.LSXD))
                    {
                        mSpriteUnlockState.gameObject.SetActive(true);
                    }
                    break;
                case "UI_ShowDiamondCopyPoint":
                    if (data.TaskType.Equals((uint)EDailyCopyTaskType.ZDBN))
                    {
                        mSpriteUnlockState.gameObject.SetActive(true);
                    }
                    break;
                case "UI_HideDailyCopyPoint":
                    // Hides the marker on every item, whatever its ID or type.
                    mSpriteUnlockState.gameObject.SetActive(false);
                    break;
                default:
                    break;
            }
        }
        #region RegisterControl

        private void RegisterControl()
        {
            mPendantContainer = Helper.Find(mWndObject.transform, "PendantContainer");
            
            // 解锁状态
            mSpriteUnlockState = Sprite("Sprite_UnlockState");
            // 活动名称
            mLabelTitle = Label("Label_Title").GetComponent<UILocalize>();
            // 活动描述
            mLabelDesc = Label("Label_Desc").GetComponent<UILocalize>();
            // 挑战次数文本
            mLabelChallengeTimes = Label("Label_ChallengeTimes");
            // 开始挑战按钮
            mButtonBegin = Button("Button_ToDailyCopyReady");
            // 模式解锁状态
            mSpriteLock = Sprite("Sprite_Lock");
            // 背景遮罩
            mSpriteLevelBg = Sprite("Sprite_LevelBg");
            // 等级遮罩
            mSpriteLevelMask = Sprite("Sprite_LevelMask");
            // 模式解锁关卡
            mLabelModeUnlockTips = Label("Label_ModeUnlockTips");
            // 背景
            mSpriteBackground = Sprite("Sprite_Background");
            // 右上角奖励图标
            mSpriteDropIcon = Sprite("Sprite_DropIcon");
        }
        #endregion
        #region 数据绑定 && 数据刷新
        private void DataBinding()
        {
            #region 静态数据绑定
            // 背景图
            mSpriteLevelBg.spriteName = data.BgImage;
            // 活动标题
            mLabelTitle.ReSetKey(data.TaskTitle);
            // 活动介绍
            mLabelDesc.ReSetKey(data.TaskDesc);
            
            mSpriteBackground.spriteName = data.Background;
            #region 设置副本解锁关卡
            int curpassid = GetCurPassLevel();
            // Splits the unlock level number into chapter and level within the chapter: with
            // ChapterIncludeLevelNum of 10, condition 25 gives 2 full chapters plus 1 for the
            // remainder, so chapter 3 level 5; condition 20 has no remainder, so it gives chapter
            // 2 level 10 rather than level 0.
            int totalchapter = (int)data.UnLockCondition / GameDataManager.ChapterIncludeLevelNum;
            int addchapter = data.UnLockCondition % GameDataManager.ChapterIncludeLevelNum == 0 ? 0 : 1;
            int leftchapter = totalchapter + addchapter;
            int level = (int)data.UnLockCondition % GameDataManager.ChapterIncludeLevelNum == 0 ? GameDataManager.ChapterIncludeLevelNum : (int)data.UnLockCondition % GameDataManager.ChapterIncludeLevelNum;
            // The tip is a localized format that takes the chapter as its first argument and the
            // level as its second.
            mLabelModeUnlockTips.text = string.Format(Localization.Get("1250004"), leftchapter, level);
            #endregion
            mSpriteDropIcon.spriteName = data.DropIcon;
            // DataBinding runs from both the constructor and RefreshData, so the null check on the
            // pool keeps the pendant from being created twice; an empty PendantContainer name
            // means no pendant.
            if (!string.IsNullOrEmpty(data.PendantContainer) && mPendantPool == null)
            {
                GeneratePendantContainer();
            }
            #endregion
        }

        private void GeneratePendantContainer()
        {
            // The pool is built from the prefab name in PendantContainer; if Spawn yields null,
            // the container stays empty.
            mPendantPool = new ObjectPool(data.PendantContainer, 1);
            mPendantObj = mPendantPool.Spawn(true);
            if (mPendantObj != null)
            {
                // Parents the pendant under the PendantContainer node found in RegisterControl.
                Helper.AddChild(mPendantObj, mPendantContainer.gameObject);
            }
        }

        private int GetCurPassLevel()
        {
            // Progress is the index of the level waiting to be passed, compared directly with
            // UnLockCondition in RefreshData.
            return Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex;
        }
        private void BindingDynamicData()
        {
            // Disabling the collider stops the start button from receiving clicks while locked,
            // and the lock icon and level mask are shown only in that state.
            mButtonBegin.enabled = !modeIsLocked;
            mSpriteLock.gameObject.SetActive(modeIsLocked);
            mSpriteLevelMask.gameObject.SetActive(modeIsLocked);
            
            // The total is the configured daily count plus any VIP bonus for this task type, e.g.
            // ChallengeTimes 3 with a bonus of 2 shows out of 5; task types other than the three
            // listed keep the endless-mode privilege set as the default.
            uint total = data.ChallengeTimes;
            EVipPrivilegeType vipType = EVipPrivilegeType.AddEndlessCopyTimes;
            switch (data.TaskType)
            {
                case (uint)EDailyCopyTaskType.WJMS:
                    vipType = EVipPrivilegeType.AddEndlessCopyTimes;
                    break;
                case (uint)EDailyCopyTaskType.ZDBN:
                    vipType = EVipPrivilegeType.AddDiamondCopyTimes;
                    break;
                case (uint)EDailyCopyTaskType.LSXD:
                    vipType = EVipPrivilegeType.AddEquipCopyTimes;
                    break;
                default:
                    break;
            }
            VipConfig_Privilege vipPriviege = Singleton<GameDataManager>.Instance.GetVipPrivilegeResultByType(vipType);
            // No bonus is added when there is no matching privilege result.
            if (vipPriviege != null)
            {
                total += vipPriviege.AddAmount;
            }
            mLabelChallengeTimes.text = string.Format(Localization.Get("1250005"), challengeTimes, total);
        }
        #endregion

        protected override void OnClicked(GameObject go)
        {
            base.OnClicked(go);
            // Dispatch is by the clicked object's name, which must equal the name used to look up
            // mButtonBegin.
            switch (go.name)
            {
                case "Button_ToDailyCopyReady":
                    ClickToDailyCopyReady();
                    break;
                default:
                    break;
            }
        }
        public void ClickToDailyCopyReady()
        {
            // The sound plays for every task type, even one that has no detail window below.
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            switch ((EDailyCopyTaskType)data.TaskType)
            {
                case EDailyCopyTaskType.WJMS:
                    // Each supported task type opens its own detail window singleton with this
                    // record; the default case opens nothing.
                    WndDailyCopy.ToDetailWindow<WndDailyCopyOfEndlessMode>(Window<WndDailyCopyOfEndlessMode>.Instance, data);
                    break;
                case EDailyCopyTaskType.ZDBN:
                    WndDailyCopy.ToDetailWindow<WndDailyCopyOfDiamond>(Window<WndDailyCopyOfDiamond>.Instance, data);
                    break;
                case EDailyCopyTaskType.LSXD:
                    WndDailyCopy.ToDetailWindow<WndDailyCopyOfEquip>(Window<WndDailyCopyOfEquip>.Instance, data);
                    break;
			case EDailyCopyTaskType.KillBossGetSpecialCoin:
				WndDailyCopy.ToDetailWindow<WndDailyCopyOfKillBossGetSpecialCoin>(Window<WndDailyCopyOfKillBossGetSpecialCoin>.Instance, data);
				break;
			case EDailyCopyTaskType.KillMonsterGetSpecialCoin:
				WndDailyCopy.ToDetailWindow<WndDailyCopyOfKillMonsterGetSpecialCoin>(Window<WndDailyCopyOfKillMonsterGetSpecialCoin>.Instance, data);
				break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 刷新界面
        /// </summary>
        public void RefreshData()
        {
            //检查该副本 有无时间刷新(只限每日的)
            Singleton<GameDataManager>.Instance.CheckAndResetDailyCopy(data.ID);
            // The reset check above runs first, so these per-ID counters are read after any daily
            // reset for this copy.
            string challengeKey = string.Format("DailyCopyChallengeRecord_{0}", data.ID);
            string purchaseKey = string.Format("DailyCopyPurchaseRecord_{0}", data.ID);

            challengeTimes = Singleton<GameDataManager>.Instance.DailyCopyChallengeRecord[challengeKey];
            purchaseTimes = Singleton<GameDataManager>.Instance.DailyCopyPurchaseRecord[purchaseKey];
            // For example, a progress index of 24 against an UnLockCondition of 25 leaves the mode
            // locked, while 25 or more unlocks it.
            modeIsLocked = GetCurPassLevel() < data.UnLockCondition;
            BindingDynamicData();
            // DataBinding is repeated here so a record swapped in through Data also updates the
            // static fields; the pendant is only created if none exists yet.
            DataBinding();
        }
        protected override void OnDestroy()
        {
            #region
            // The pendant goes back to its pool before both references are cleared, so a second
            // OnDestroy leaves the pool alone.
            if (mPendantPool != null && mPendantObj != null)
            {
                mPendantPool.Unspawn(mPendantObj);
            }
            mPendantPool = null;
            mPendantObj = null;
            #endregion
            // Unsubscribing before the base teardown stops messages from reaching this item once
            // it is destroyed.
            UnRegisterMsg();
            base.OnDestroy();
        }
    }

}
