/*
 * Drives the detail window for one daily copy: it shows the copy's title, description, start cost
 * and challenge count, and lets the player pick one of four weapon slots before starting a level.
 * InitWindow stores the copy record, RefreshData derives the restricted slots and today's
 * challenge and purchase counts from it, and DataBinding writes those values to the widgets and
 * rebuilds the weapon buttons. The weapon buttons work through a shared slot index,
 * curSelectWeaponType, where -1 means none selected, and clicking a slot switches the player's
 * current weapon through GameDataManager. Subclasses supply their own controls, panel setup,
 * begin-button logic and per-frame Update, and use the protected helpers for cost checks, purchase
 * prompts and starting the level.
 */
using System;
using System.Collections.Generic;
using BeldeVia.Data;
using BeldeVia.Deploy;
using UnityEngine;
namespace BeldeVia
{
    /// <summary>
    /// Base window for a daily copy detail screen; subclasses fill the abstract hooks, and OnOpen
    /// runs the shared control lookup before the subclass's RegisterControl and InitPanel.
    /// </summary>
    public abstract class BaseDailyCopyDetail<T> : Window<T> where T : WindowBase, new()
    {
        /// <summary>
        /// Digit put at the end of a weapon icon's sprite name to show its normal state;
        /// ClickWeaponTypeButton swaps the last character of the name for this or the selected
        /// digit.
        /// </summary>
        private const int WEAPONTYPEICONNORMALSTATUS = 1;
        private const int WEAPONTYPEICONSELECTEDSTATUS = 2;
        /// <summary>
        /// NGUI colour markup for the title of an unselected slot; {0} takes the localized title.
        /// </summary>
        private const string WEAPONTYPETITLENORMALCOLOR = "[ffffff]{0}[-]";
        private const string WEAPONTYPETITLESELECTEDCOLOR = "[414141FF]{0}[-]";
        /// <summary>
        /// Slot positions of the four weapon buttons in the UI arrays, which differ from the
        /// WeaponType enum values. Speed is slot 0, scope 1, snipe 2 and near 3.
        /// </summary>
        private const int SPEEDITEMIDX = 0;
        private const int NEARITEMIDX = 3;
        private const int SNIPEITEMIDX = 2;
        private const int SCOPEITEMIDX = 1;
        /// <summary>
        /// These arrays are indexed by slot (0 to 3) and filled by RegisterDefaultControl.
        /// </summary>
        public UISprite[] mSpritesWeaponTypeParent = new UISprite[4];
        public UISprite[] mSpritesWeaponTypeSelected = new UISprite[4];
        public UISprite[] mSpritesWeaponTypeIcon = new UISprite[4];
        public UILabel[] mLabelsWeaponTypeTitle = new UILabel[4];
        public UISprite[] mSpritesWeaponTypeLock = new UISprite[4];
        /// <summary>
        /// Colliders on the slot parent sprites; disabling one blocks clicks on a locked slot.
        /// </summary>
        BoxCollider[] mColliderWeaponType = new BoxCollider[4];
        /// <summary>
        /// Localization keys of the slot titles, set to "1220010" + slot, so slot 2 uses "1220012".
        /// </summary>
        string[] mTextWeaponTypeTitle = new string[4];
        /// <summary>
        /// Slot index of the highlighted weapon button, or -1 when none is selected;
        /// WeaponHaveBeenSelected tests it before a start.
        /// </summary>
        int curSelectWeaponType = -1;
        string mFormatCopyCost = "{0}";
        string mFormatChallengeTimes = "{0}/{1}";

        UILocalize mLabelCopyTitle;
        UILocalize mLabelCopyDesc;
        UILabel mLabelCopyCost;
        UILabel mLabelChallengeTimes;
        UISprite mSpriteCost;
        EDailyCopyTaskType curType = EDailyCopyTaskType.WJMS;

        /// <summary>
        /// Today's challenge and purchase counts for the current copy, read in RefreshData from
        /// GameDataManager records keyed by copy ID.
        /// </summary>
        uint challengeTimes;
        uint purchaseTimes;

        protected BeldeVia.Deploy.DailyCopy data;
        /// <summary>
        /// Slot indices (not WeaponType values) that this copy forbids, rebuilt by RefreshData.
        /// </summary>
        List<uint> mRestrictedWeaponType = new List<uint>();

        #region Override
        public override string PrefabName
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Shared controls must be looked up first because the subclass setup and the later data
        /// binding use them.
        /// </summary>
        protected override bool OnOpen()
        {
            RegisterDefaultControl();
            RegisterControl();
            InitPanel();

            return base.OnOpen();
        }

        /// <summary>
        /// Finds each slot's child widgets by the name suffix 0 to 3, which must match the names
        /// OnClicked switches on. It also hides every selected and lock sprite, so the slots start
        /// unhighlighted and unlocked until UpdateWeaponTypeButton runs.
        /// </summary>
        void RegisterDefaultControl()
        {
            for (int i = 0; i < 4; ++i)
            {
                mSpritesWeaponTypeParent[i] = Sprite("Sprite_WeaponType_" + i);
                mColliderWeaponType[i] = mSpritesWeaponTypeParent[i].GetComponent<BoxCollider>();
                mSpritesWeaponTypeIcon[i] = Sprite("Sprite_WeaponType_Icon_" + i);
                mLabelsWeaponTypeTitle[i] = Label("Label_WeaponType_Title_" + i);
                mSpritesWeaponTypeSelected[i] = Sprite("Sprite_WeaponType_Selected_" + i);
                mSpritesWeaponTypeLock[i] = Sprite("Sprite_WeaponType_Lock_" + i);
                mTextWeaponTypeTitle[i] = (1220010 + i).ToString();

				mSpritesWeaponTypeSelected[i].gameObject.SetActive(false);
                mSpritesWeaponTypeLock[i].gameObject.SetActive(false);
            }

            // The title and description labels are driven through UILocalize so they can be
            // rebound to the copy's text keys.
            mLabelCopyTitle = Label("Label_CopyTitle").GetComponent<UILocalize>();
            mLabelCopyDesc = Label("Label_CopyDesc").GetComponent<UILocalize>();
            mLabelCopyCost = Label("Label_CopyCost");
            mLabelChallengeTimes = Label("Label_CopyChallengeTimes");
            mSpriteCost = Sprite("Sprite_Cost");
        }

        protected abstract void RegisterControl();

        protected abstract void InitPanel();

        /// <summary>
        /// Subclass resources are released before the base close runs.
        /// </summary>
        protected override bool OnClose()
        {
            ReleaseAll();

            return base.OnClose();
        }

        protected abstract void ReleaseAll();
        #endregion

        #region 初始化界面       
        //显示角色
        public virtual void InitRoleInfo()
        { }

        /// <summary>
        /// Entry point after the window is shown: it stores the copy record, marks it unlocked in
        /// GameDataManager, then refreshes counts and binds the UI. data must be set before
        /// RefreshData and DataBinding, since both read it.
        /// </summary>
        public void InitWindow(BeldeVia.Deploy.DailyCopy data)
        {
            //显示角色
            Message message = new Message("UI_ShowRole");
            MsgManager.Instance.SendMessage(message);
            this.data = data;
            GameDataManager.Instance.SetUnLockDailyCopyOver(data.ID);
            RefreshData();
            DataBinding();
        }

        /// <summary>
        /// Writes the copy's text, challenge count and cost to the widgets, then rebuilds the
        /// weapon buttons. It needs RefreshData to have run first so challengeTimes and
        /// mRestrictedWeaponType are current.
        /// </summary>
        void DataBinding()
        {
            mLabelCopyTitle.ReSetKey(data.TaskTitle);
            mLabelCopyDesc.ReSetKey(data.TaskDesc);
            //挑战次数赋值
            uint maxChallengeTimes = data.ChallengeTimes;

            // Chooses the VIP privilege that adds to this copy's daily limit. Any task type other
            // than ZDBN and LSXD keeps the endless-copy privilege set here.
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
            VipConfig_Privilege privilegeRes = GameDataManager.Instance.GetVipPrivilegeResultByType(vipType);

            // With no privilege result the limit stays at the table value. For example,
            // ChallengeTimes 3 with an AddAmount of 2 gives a limit of 5, shown as
            // challengeTimes/5 through the format in key "1250005".
            if (privilegeRes != null)
            {
                maxChallengeTimes += privilegeRes.AddAmount;
            }

            mLabelChallengeTimes.text = string.Format(Localization.Get("1250005"), challengeTimes, maxChallengeTimes);

            // Called only for its effect of setting the cost icon; the returned string is not used
            // here.
            GetStartConsumingType();

            mLabelCopyCost.text = string.Format(mFormatCopyCost, data.StartConsumingQuantity);

            UpdateWeaponTypeButton();
        }
        #endregion

        #region 武器按钮处理
        /// <summary>
        /// Turns the copy's restricted WeaponType values into slot indices and reloads today's
        /// counts. Values outside the four weapon types are dropped.
        /// </summary>
        void RefreshData()
        {
            curType = (EDailyCopyTaskType)data.TaskType;
            //load task data         
            mRestrictedWeaponType = new List<uint>();
            foreach (var item in data.RestrictedWeaponType)
            {
                switch ((BeldeVia.Deploy.WeaponType)item)
                {
                    case BeldeVia.Deploy.WeaponType.EWT_Speed:
                        mRestrictedWeaponType.Add(SPEEDITEMIDX);
                        break;
                    case BeldeVia.Deploy.WeaponType.EWT_Scope:
                        mRestrictedWeaponType.Add(SCOPEITEMIDX);
                        break;
                    case BeldeVia.Deploy.WeaponType.EWT_Snipe:
                        mRestrictedWeaponType.Add(SNIPEITEMIDX);
                        break;
                    case BeldeVia.Deploy.WeaponType.EWT_Near:
                        mRestrictedWeaponType.Add(NEARITEMIDX);
                        break;
                    default:
                        break;
                }
            }

            // The daily reset check runs before the two records are read, so the counts below come
            // after any reset it applies.
            GameDataManager.Instance.CheckAndResetDailyCopy(data.ID);
            string dailyChallengeKey = string.Format("DailyCopyChallengeRecord_{0}", data.ID);
            string dailyPurchaseKey = string.Format("DailyCopyPurchaseRecord_{0}", data.ID);
            challengeTimes = GameDataManager.Instance.DailyCopyChallengeRecord[dailyChallengeKey];
            purchaseTimes = GameDataManager.Instance.DailyCopyPurchaseRecord[dailyPurchaseKey];
        }

        /// <summary>
        /// Sets the cost icon to match the copy's start currency (power, gold or diamond); other
        /// types leave the icon unchanged.
        /// </summary>
        protected string GetStartConsumingType()
        {
            string consumingType = string.Empty;
            switch ((EDailyCopyStartConsumingType)data.StartConsumingType)
            {
                case EDailyCopyStartConsumingType.power:
                    mSpriteCost.spriteName = "ui_playerpower";
                    break;
                case EDailyCopyStartConsumingType.gold:
                    mSpriteCost.spriteName = "ui_common_jb";
                    break;
                case EDailyCopyStartConsumingType.diamond:
                    mSpriteCost.spriteName = "ui_common_zs";
                    break;
                default:
                    break;
            }
            return consumingType;
        }

        /// <summary>
        /// Locks slots that the copy restricts or that have no weapon, then selects one of the
        /// others. The player's current weapon is picked if it is allowed; otherwise the first
        /// unlocked slot's weapon type is tried. Once ClickWeaponTypeButton succeeds,
        /// curSelectWeaponType is no longer -1, so later slots skip selection. For example, with
        /// slot 0 restricted and the current weapon a snipe weapon, slot 0 locks and slot 1 selects
        /// snipe.
        /// </summary>
        void UpdateWeaponTypeButton()
        {
            // Clears the selection to -1 and unlocks every slot, so the loop below starts from a
            // known state.
            ResetAllWeaponTypeButton();

            BeldeVia.Deploy.WeaponType curEquipWeaponType = BeldeVia.Deploy.WeaponType.EWT_Scope;

            for (uint i = 0; i < 4; i++)
            {
                if (mRestrictedWeaponType.Contains(i))
                {
                    mColliderWeaponType[i].enabled = false;
                    mSpritesWeaponTypeLock[i].gameObject.SetActive(true);
                }
                else if (CheckEquipWeapon(i))
                {
                    mColliderWeaponType[i].enabled = false;
                    mSpritesWeaponTypeLock[i].gameObject.SetActive(true);
                }
                else if (curSelectWeaponType.Equals(-1))
                {
                    // On failure the out value is reset to scope here and replaced by the switch
                    // below.
                    if (CheckCurWeaponCanUse(out curEquipWeaponType))
                    {
                        ClickWeaponTypeButton((int)curEquipWeaponType);
                    }
                    else
                    {
                        //点亮列表里第一个可点击的武器
                        switch (i)
                        {
                            case 0:
                                curEquipWeaponType = BeldeVia.Deploy.WeaponType.EWT_Speed;
                                break;
                            case 1:
                                curEquipWeaponType = BeldeVia.Deploy.WeaponType.EWT_Scope;
                                break;
                            case 2:
                                curEquipWeaponType = BeldeVia.Deploy.WeaponType.EWT_Snipe;
                                break;
                            case 3:
                                curEquipWeaponType = BeldeVia.Deploy.WeaponType.EWT_Near;
                                break;
                            default:
                                break;
                        }
                        // Called with the WeaponType of slot i; if the change fails, the selection
                        // stays -1 and the next unlocked slot is tried.
                        ClickWeaponTypeButton((int)curEquipWeaponType);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the slot holds no weapon, which locks that slot in
        /// UpdateWeaponTypeButton. An index outside 0 to 3 also returns true.
        /// </summary>
        bool CheckEquipWeapon(uint i)
        {
            WeaponDataEntity result = null;
            switch (i)
            {
                case SPEEDITEMIDX:
                    result = GameDataManager.Instance.CurSpeedWeapon;
                    break;
                case NEARITEMIDX:
                    result = GameDataManager.Instance.CurNearWeapon;
                    break;
                case SNIPEITEMIDX:
                    result = GameDataManager.Instance.CurSnipeWeapon;
                    break;
                case SCOPEITEMIDX:
                    result = GameDataManager.Instance.CurScopeWeapon;
                    break;
                default:
                    break;
            }

            return result == null;
        }

        /// <summary>
        /// Finds which slot's weapon is the player's current weapon, checking snipe, scope, speed
        /// and near in that order, and stops at the first match. It returns true only if that
        /// weapon's type is not in the copy's raw restricted list. The out value is scope when
        /// nothing matches.
        /// </summary>
        bool CheckCurWeaponCanUse(out BeldeVia.Deploy.WeaponType curEquipWeaponType)
        {
            bool isEquip = false;
            curEquipWeaponType = BeldeVia.Deploy.WeaponType.EWT_Scope;
            if (!isEquip)
            {
                if (GameDataManager.Instance.CurSnipeWeapon != null && GameDataManager.Instance
                .CurWeapon.Equals(GameDataManager.Instance.CurSnipeWeapon))
                {
                    isEquip = true;
                    curEquipWeaponType = BeldeVia.Deploy.WeaponType.EWT_Snipe;
                }
            }
            if (!isEquip)
            {
                if (GameDataManager.Instance.CurScopeWeapon != null && GameDataManager.Instance
                    .CurWeapon.Equals(GameDataManager.Instance.CurScopeWeapon))
                {
                    isEquip = true;
                    curEquipWeaponType = BeldeVia.Deploy.WeaponType.EWT_Scope;
                }
            }
            if (!isEquip)
            {
                if (GameDataManager.Instance.CurSpeedWeapon != null && GameDataManager.Instance
                    .CurWeapon.Equals(GameDataManager.Instance.CurSpeedWeapon))
                {
                    isEquip = true;
                    curEquipWeaponType = BeldeVia.Deploy.WeaponType.EWT_Speed;
                }
            }
            if (!isEquip)
            {
                if (GameDataManager.Instance.CurNearWeapon != null && GameDataManager.Instance
                    .CurWeapon.Equals(GameDataManager.Instance.CurNearWeapon))
                {
                    isEquip = true;
                    curEquipWeaponType = BeldeVia.Deploy.WeaponType.EWT_Near;
                }
            }
            if (isEquip)
            {
                if (!data.RestrictedWeaponType.Contains((uint)curEquipWeaponType))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Makes the weapon of the given WeaponType the current weapon and, on success, tells the
        /// view to show it. It returns false when that type has no weapon or the value is not one
        /// of the four types.
        /// </summary>
        bool ChangePlayerWeapon(uint weaponType)
        {
            bool isCanChange = false;
            switch ((BeldeVia.Deploy.WeaponType)weaponType)
            {
                case BeldeVia.Deploy.WeaponType.EWT_Speed:
                    isCanChange = ChangeSpeedWeapon();
                    break;
                case BeldeVia.Deploy.WeaponType.EWT_Near:
                    isCanChange = ChangeNearWeapon();
                    break;
                case BeldeVia.Deploy.WeaponType.EWT_Snipe:
                    isCanChange = ChangeSnipeWeapon();
                    break;
                case BeldeVia.Deploy.WeaponType.EWT_Scope:
                    isCanChange = ChangeScopeWeapon();
                    break;
                default:
                    break;
            }

            if (isCanChange)
            {
                SwitchShowWeapon();
            }

            return isCanChange;
        }

        /// <summary>
        /// Broadcasts the current weapon's ID so the role display can switch its model; it runs
        /// only after CurWeapon has been updated.
        /// </summary>
        void SwitchShowWeapon()
        {
            Message sendmsg = new Message("UI_ChangeWeapon");
            sendmsg.AddArg("ID", GameDataManager.Instance.CurWeapon.ID);
            MsgManager.Instance.SendMessage(sendmsg);
        }

        /// <summary>
        /// The four Change*Weapon methods share one rule: they succeed whenever the slot holds a
        /// weapon, and assign CurWeapon only when it differs, so picking the weapon already held
        /// still counts as success.
        /// </summary>
        bool ChangeSnipeWeapon()
        {
            bool isCanChange = false;
            if (GameDataManager.Instance.CurSnipeWeapon != null)
            {
                if (GameDataManager.Instance.CurWeapon != GameDataManager.Instance.CurSnipeWeapon)
                {
                    GameDataManager.Instance.CurWeapon = GameDataManager.Instance.CurSnipeWeapon;
                }
                isCanChange = true;
            }
            return isCanChange;
        }

        bool ChangeNearWeapon()
        {
            bool isCanChange = false;
            if (GameDataManager.Instance.CurNearWeapon != null)
            {
                if (GameDataManager.Instance.CurWeapon != GameDataManager.Instance.CurNearWeapon)
                {
                    GameDataManager.Instance.CurWeapon = GameDataManager.Instance.CurNearWeapon;
                }
                isCanChange = true;
            }
            return isCanChange;
        }

        bool ChangeScopeWeapon()
        {
            bool isCanChange = false;
            if (GameDataManager.Instance.CurScopeWeapon != null)
            {
                if (GameDataManager.Instance.CurWeapon != GameDataManager.Instance.CurScopeWeapon)
                {
                    GameDataManager.Instance.CurWeapon = GameDataManager.Instance.CurScopeWeapon;
                }
                isCanChange = true;
            }
            return isCanChange;
        }

        bool ChangeSpeedWeapon()
        {
            bool isCanChange = false;
            if (GameDataManager.Instance.CurSpeedWeapon != null)
            {
                if (GameDataManager.Instance.CurWeapon != GameDataManager.Instance.CurSpeedWeapon)
                {
                    GameDataManager.Instance.CurWeapon = GameDataManager.Instance.CurSpeedWeapon;
                }
                isCanChange = true;
            }
            return isCanChange;
        }

        /// <summary>
        /// Returns every slot to normal: unlocked, collider on, icon sprite ending in the normal
        /// digit and title in the normal colour. WndDailyCopyOfEquip shows all selected sprites
        /// here, while other windows hide them.
        /// </summary>
        void ResetAllWeaponTypeButton()
        {
            curSelectWeaponType = -1;
            for (int i = 0; i < 4; ++i)
            {
                string spritename = mSpritesWeaponTypeIcon[i].spriteName;
                mSpritesWeaponTypeLock[i].gameObject.SetActive(false);
                mColliderWeaponType[i].enabled = true;
                if (this is WndDailyCopyOfEquip)
                    mSpritesWeaponTypeSelected[i].gameObject.SetActive(true);
                else
                    mSpritesWeaponTypeSelected[i].gameObject.SetActive(false);
                // Replaces the last character of the sprite name, so a name ending in "2" becomes
                // the same name ending in "1".
                mSpritesWeaponTypeIcon[i].spriteName = spritename.Substring(0, spritename.Length - 1) + WEAPONTYPEICONNORMALSTATUS;
                mLabelsWeaponTypeTitle[i].text = string.Format(WEAPONTYPETITLENORMALCOLOR,Localization.Get(mTextWeaponTypeTitle[i]));
            }
        }

        /// <summary>
        /// Takes a WeaponType value, not a slot index. It switches the player's weapon and always
        /// calls the subclass hook with the result, but only on success does it play the sound,
        /// move the highlight to the new slot and update curSelectWeaponType.
        /// </summary>
        void ClickWeaponTypeButton(int weapontype)
        {
            // The early return compares the incoming value with the stored selection, which is
            // kept as a slot index.
            if (curSelectWeaponType.Equals(weapontype))
            {
                return;
            }

            bool isSuccess = ChangePlayerWeapon((uint)weapontype);
            OnWeaponTypeButtonClick((BeldeVia.Deploy.WeaponType)weapontype, isSuccess);

            if (!isSuccess)
            {
                return;
            }
            //切换武器音效
            AudioManager.Instance.Play("Audio_Player_SwitchWeapon");

            // Maps the WeaponType back to its slot so the UI arrays can be indexed; an unknown
            // type falls to slot 0.
            int iWeaponType = 0;
            switch ((BeldeVia.Deploy.WeaponType)weapontype)
            {
                case BeldeVia.Deploy.WeaponType.EWT_Speed:
                    iWeaponType = SPEEDITEMIDX;
                    break;
                case BeldeVia.Deploy.WeaponType.EWT_Scope:
                    iWeaponType = SCOPEITEMIDX;
                    break;
                case BeldeVia.Deploy.WeaponType.EWT_Snipe:
                    iWeaponType = SNIPEITEMIDX;
                    break;
                case BeldeVia.Deploy.WeaponType.EWT_Near:
                    iWeaponType = NEARITEMIDX;
                    break;
                default:
                    break;
            }
            string spritename = mSpritesWeaponTypeIcon[iWeaponType].spriteName;
            // Restores the previously highlighted slot to its normal icon and title before the new
            // one is highlighted.
            if (curSelectWeaponType != -1)
            {
                string lastspritename = mSpritesWeaponTypeIcon[curSelectWeaponType].spriteName;
                mSpritesWeaponTypeSelected[curSelectWeaponType].gameObject.SetActive(false);
                mSpritesWeaponTypeIcon[curSelectWeaponType].spriteName = lastspritename.Substring(0, lastspritename.Length - 1) + WEAPONTYPEICONNORMALSTATUS;
                mLabelsWeaponTypeTitle[curSelectWeaponType].text = string.Format(WEAPONTYPETITLENORMALCOLOR, Localization.Get(mTextWeaponTypeTitle[curSelectWeaponType]));
            }
            mSpritesWeaponTypeSelected[iWeaponType].gameObject.SetActive(true);
            // WndDailyCopyOfEquip keeps its normal icon and title colour for the chosen slot and
            // shows only the selected sprite.
            if (!(this is WndDailyCopyOfEquip))
            {
                mSpritesWeaponTypeIcon[iWeaponType].spriteName = spritename.Substring(0, spritename.Length - 1) + WEAPONTYPEICONSELECTEDSTATUS;
                mLabelsWeaponTypeTitle[iWeaponType].text = string.Format(WEAPONTYPETITLESELECTEDCOLOR, Localization.Get(mTextWeaponTypeTitle[iWeaponType]));
            }
            curSelectWeaponType = iWeaponType;
        }

        /// <summary>
        /// Routes clicks by GameObject name. The four slot names give their WeaponType, matching
        /// the slot order Speed, Scope, Snipe, Near.
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            string strName = go.name;
            switch (strName)
            {
                case "Sprite_WeaponType_0":
                    ClickWeaponTypeButton((int)BeldeVia.Deploy.WeaponType.EWT_Speed);
                    break;
                case "Sprite_WeaponType_1":
                    ClickWeaponTypeButton((int)BeldeVia.Deploy.WeaponType.EWT_Scope);
                    break;
                case "Sprite_WeaponType_2":
                    ClickWeaponTypeButton((int)BeldeVia.Deploy.WeaponType.EWT_Snipe);
                    break;
                case "Sprite_WeaponType_3":
                    ClickWeaponTypeButton((int)BeldeVia.Deploy.WeaponType.EWT_Near);
                    break;
                case "Button_Begin":
                    AudioManager.Instance.Play("Audio_Button_True");
                    OnBeginButtonClick();
                    break;
                case "Button_Close":
                    OnReturnButtonClick();
                    break;
                default:
                    break;
            }
        }

        protected abstract void OnBeginButtonClick();

        protected abstract void OnWeaponTypeButtonClick(BeldeVia.Deploy.WeaponType type, bool weaponChangeSuccess);

        /// <summary>
        /// Hides this window and reopens the daily copy list on the diamond tab for ZDBN and dld
        /// copies, and on the guns tab for all other types.
        /// </summary>
        protected virtual void OnReturnButtonClick()
        {
            AudioManager.Instance.Play("Audio_Button_Rreturn");
            Hide();

            Window<WndDailyCopy>.Instance.Show(data.TaskType.Equals((uint)EDailyCopyTaskType.ZDBN) || data.TaskType.Equals((uint)EDailyCopyTaskType.dld) ? EDailyCopyType.Diamond : EDailyCopyType.Guns);
        }

        /// <summary>
        /// Hides the window, stores the copy index in the global field for its task type (WJMS
        /// stores none), clears the drop list, sets the level ID, resets the game manager and
        /// switches to the play state. The level ID is set before the state change and the
        /// statistics call, since both follow it.
        /// </summary>
        protected void StartGameByLevelId(int levelid, uint dailyCopyIdx, EDailyCopyTaskType dailyCopyType)
        {
            Hide();

            switch (dailyCopyType)
            {
                case EDailyCopyTaskType.WJMS:
                    break;
                case EDailyCopyTaskType.ZDBN:
                    Data.Global.DailyCopyOfDiamondIdx = dailyCopyIdx;
                    break;
                case EDailyCopyTaskType.LSXD:
                    Data.Global.DailyCopyOfEquipIdx = dailyCopyIdx;
                    break;
                case EDailyCopyTaskType.KillMonsterGetSpecialCoin:
                    Data.Global.DailyCopyOfKillMonsterGetSpecialCoinIdx = dailyCopyIdx;
                    break;
                case EDailyCopyTaskType.KillBossGetSpecialCoin:
                    Data.Global.DailyCopyOfKillBossGetSpecialCoinIdx = dailyCopyIdx;
                    break;
                default:
                    break;

            }
            DropItemManager.Instance.DropData = new List<ItemMapCell>();
            BeldeVia.Data.Global.LevelID = levelid;
            GameManager.Instance.Reset();
            GameStateManager.Instance.ChangeState(EGameStateType.EGST_Play);
            DataStatisticOperator.StartMission(Data.Global.LevelID.ToString());
        }

        /// <summary>
        /// Returns whether a weapon slot is selected; if not, it shows a prompt whose two buttons
        /// both just close it.
        /// </summary>
        protected bool WeaponHaveBeenSelected()
        {
            bool isSelected = !(curSelectWeaponType == -1);
            if (!isSelected)
            {
                Action clickSure = delegate () {
                    Window<WndPromptBox>.Instance.Hide();
                };
                Action clickCancel = delegate () {
                    Window<WndPromptBox>.Instance.Hide();
                };
                Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000032"), clickSure, clickCancel, clickCancel, Localization.Get("1250024"), Localization.Get("1250025"));
                Window<WndPromptBox>.Instance.Show();
            }

            return isSelected;
        }
        #endregion

        /// <summary>
        /// Offers to buy more challenges when the purchase limit is not reached and purchaseTimes
        /// is above zero; otherwise it shows a notice with a single button.
        /// </summary>
        protected void ShowPurchaseTimesPromptBox()
        {
            Action close = delegate ()
            { };
            string key = string.Format("DailyCopyPurchaseTimes_{0}", data.ID);
            int curPurchaseTimes = GameDataManager.Instance.DailyCopyPurchaseTimesDir[key];
            if (curPurchaseTimes < data.MaxPurchaseTimes && purchaseTimes > 0)
            {
                uint getTimes = purchaseTimes;
                // The number of purchases already made is the index into the price list, so the
                // first purchase costs CostList[0], the second CostList[1], and so on.
                int getPriceIdx = curPurchaseTimes;
                uint needAmount = data.CostList[getPriceIdx];
                string type = GetPaymentType((EDailyCopyPaymentType)data.PaymentType);
                string taskTitle = Localization.Get((string)data.TaskTitle);
                string desc = string.Format(Localization.Get("1250023"), needAmount, type, taskTitle, getTimes);

                Action clickSure = delegate ()
                {
                    Window<WndPromptBox>.Instance.Hide();
                    // Diamond payments go through CostDiamond and all others through CostGold; on
                    // success the callback records the purchase, then reruns RefreshData and
                    // DataBinding so the counts and buttons update.
                    if (data.PaymentType == (uint)EDailyCopyPaymentType.Diamond)
                    {
                        GameDataManager.Instance.CostDiamond(needAmount, delegate ()
                        {
                            GameDataManager.Instance.PurchaseDailyCopy(data.ID);
                            RefreshData();
                            DataBinding();
                        }, null, null, null);

                    }
                    else
                    {
                        GameDataManager.Instance.CostGold(needAmount, delegate ()
                        {
                            GameDataManager.Instance.PurchaseDailyCopy(data.ID);
                            RefreshData();
                            DataBinding();
                        }, null, null);
                    }
                };
                Action clickCancel = delegate ()
                {
                    Window<WndPromptBox>.Instance.Hide();
                };

                Window<WndPromptBox>.Instance.SettingPanel(Localization.Get(("1250022")), desc, clickSure, clickCancel, close, Localization.Get("1250024"), Localization.Get("1250025"));
            }
            else
            {
                Action clickSure = delegate ()
                {
                    Window<WndPromptBox>.Instance.Hide();
                };
                Window<WndPromptBox>.Instance.SettingPanel(Localization.Get(("1250022")), Localization.Get("1000023"), clickSure, close, Localization.Get("1250024"));
            }

            Window<WndPromptBox>.Instance.Show();
        }

        /// <summary>
        /// Returns the Chinese words for gold or diamond used in the purchase message, and an empty
        /// string for any other type.
        /// </summary>
        protected string GetPaymentType(EDailyCopyPaymentType type)
        {
            string paymentType = string.Empty;
            switch (type)
            {
                case EDailyCopyPaymentType.Gold:
                    paymentType = "金币";
                    break;
                case EDailyCopyPaymentType.Diamond:
                    paymentType = "钻石";
                    break;
                default:
                    break;
            }
            return paymentType;
        }

        /// <summary>
        /// Checks the player's balance for the given start currency and returns false for an
        /// unknown type. Each check below opens a prompt when the balance is short.
        /// </summary>
        protected bool CheckHaveEnoughConsumerGoods(EDailyCopyStartConsumingType consumingType, uint amount)
        {
            bool isCan = false;
            switch (consumingType)
            {
                case EDailyCopyStartConsumingType.power:
                    isCan = CheckHaveEnoughPower(amount);
                    break;
                case EDailyCopyStartConsumingType.gold:
                    isCan = CheckHaveEnoughGold(amount);
                    break;
                case EDailyCopyStartConsumingType.diamond:
                    isCan = CheckHaveEnoughDiamond(amount);
                    break;
                default:
                    break;
            }
            return isCan;
        }

        /// <summary>
        /// Compares the player's power with the cost. When it is short, a prompt offers to open the
        /// power window, but only if the prompt window already exists.
        /// </summary>
        bool CheckHaveEnoughPower(uint cost)
        {
            bool isCan = PlayerPowerManager.Instance.PlayerPower >= cost;
            if (!isCan)
            {
                Action clickSure = delegate ()
                {
                    Window<WndPlayerPower>.Instance.Open(true);
                    Window<WndPromptBox>.Instance.Hide();
                };
                Action clickCancel = delegate ()
                {
                    Window<WndPromptBox>.Instance.Hide();
                };

                if (Window<WndPromptBox>.Exist)
                {
                    Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000034"), clickSure, clickCancel, clickCancel, Localization.Get("1250024"), Localization.Get("1250025"));
                    Window<WndPromptBox>.Instance.Show();
                }
            }

            return isCan;
        }

        /// <summary>
        /// Same pattern for gold: when it is short, confirming sets the store window to the gold
        /// tab.
        /// </summary>
        bool CheckHaveEnoughGold(uint cost)
        {
            bool isCan = GameDataManager.Instance.PlayerGold >= cost;
            if (!isCan)
            {
                Action clickSure = delegate ()
                {
                    Window<WndDiamondGoldStore>.Instance.SetShowType(EStoreGoodsType.Gold);
                    Window<WndPromptBox>.Instance.Hide();
                };
                Action clickCancel = delegate ()
                {
                    Window<WndPromptBox>.Instance.Hide();
                };
                if (Window<WndPromptBox>.Exist)
                {
                    Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1040017"), clickSure, clickCancel, clickCancel, Localization.Get("1250024"), Localization.Get("1250025"));
                    Window<WndPromptBox>.Instance.Show();
                }
            }

            return isCan;
        }

        /// <summary>
        /// Same pattern for diamonds: when they are short, confirming sets the store window to the
        /// diamond tab.
        /// </summary>
        bool CheckHaveEnoughDiamond(uint cost)
        {
            bool isCan = GameDataManager.Instance.PlayerDiamond >= cost;
            if (!isCan)
            {
                Action clickSure = delegate ()
                {
                    Window<WndDiamondGoldStore>.Instance.SetShowType(EStoreGoodsType.Diamond);
                    Window<WndPromptBox>.Instance.Hide();
                };
                Action clickCancel = delegate ()
                {
                    Window<WndPromptBox>.Instance.Hide();
                };

                if (Window<WndPromptBox>.Exist)
                {
                    Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000027"), clickSure, clickCancel, clickCancel, Localization.Get("1250024"), Localization.Get("1250025"));
                    Window<WndPromptBox>.Instance.Show();
                }
            }

            return isCan;
        }


        #region
        /// <summary>
        /// Per-frame update supplied by each subclass, with fTick as the frame time step.
        /// </summary>
        public abstract void Update(float fTick);
        #endregion
    }
}
