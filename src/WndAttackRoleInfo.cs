/*
 * Lets the player choose which owned role fills each of four attack slots (speed, scope, snipe,
 * near) and view that role's stats, skill and abilities. Opening caches the widgets and collects
 * the unlocked roles; showing paints the four slot icons and fills BattleDic from the slots stored
 * in GameDataManager. The arrow buttons cycle mRoleData through the owned roles, and InitRoleInfo
 * redraws the panel and sends UI_ChangeRole. Confirm writes mRoleData into the slot chosen in
 * CurTypeIndex, first clearing any other slot holding the same role, saves the choice to
 * PlayerPrefs and rebuilds mAttackRoles. Changing weapon hides this window, opens the weapon
 * windows, and comes back through a callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace BeldeVia
{
    public class WndAttackRoleInfo : WindowT<WndAttackRoleInfo>
    {
        /// <summary>
        /// Slot chosen by clicking one of the four slot sprites; Confirm and Change Weapon act on
        /// this slot.
        /// </summary>
        private PVPRESRoleType CurTypeIndex;

        /// <summary>
        /// Roles whose matching RoleLocks entry is 0, in the same order as GameDataManager.Roles.
        /// It is filled in OnOpen and cleared in OnClose, so reopening the window does not add
        /// duplicates.
        /// </summary>
        public List<RoleDataEntity> mAlreadHaveRoles = new List<RoleDataEntity>();
        /// <summary>
        /// Role shown in the panel. Confirm saves it, and the arrows step from it. It is set only
        /// by InitRoleInfo and ChangeRole.
        /// </summary>
        private RoleDataEntity mRoleData;
        public RoleDataEntity RoleData { get { return mRoleData; } }
        /// <summary>
        /// Weapon shown with mRoleData. Change Weapon does nothing while this is null.
        /// </summary>
        private WeaponDataEntity mWeaponData;

        /// <summary>
        /// Local mirror of the four slots, keyed by slot type. DeleteOtherTypeRole searches it to
        /// find a slot that already holds the role being saved.
        /// </summary>
        public Dictionary<PVPRESRoleType, RoleDataEntity> BattleDic = new Dictionary<PVPRESRoleType, RoleDataEntity>();

        /// <summary>
        /// Read only by ShowRoleinfoFromHaveRoles. ChangeRole and GetCurRoleIndex declare their own
        /// locals with the same name.
        /// </summary>
        int CurRoleindex;
        public override string PrefabName
        {
            get { return "WndAttackRoleInfo"; }
        }
        static WndAttackRoleInfo mInstance;
        /// <summary>
        /// Creates the window on first access and also stores it in the base class's msInstance, so
        /// both references point to the same object.
        /// </summary>
        public static WndAttackRoleInfo Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new WndAttackRoleInfo();
                    mInstance.msInstance = mInstance;
                }
                return mInstance;
            }
        }
        
        /// <summary>
        /// True only while an instance exists and its scene object is loaded.
        /// </summary>
        public static bool Exist { get { return mInstance != null && mInstance.WndObject != null; } }
        /// <summary>
        /// Puts this window into the base class's static Instance so code that goes through
        /// WindowT&lt;WndAttackRoleInfo&gt; reaches the same object.
        /// </summary>
        public static void NewbieCourseInit()
        {
            WindowT<WndAttackRoleInfo>.Instance = WndAttackRoleInfo.Instance;
        }
        /// <summary>
        /// Clears the cached instance, so the next Instance access builds a new window.
        /// </summary>
        protected override void SetInstanceNull()
        {
            mInstance = null;
            base.SetInstanceNull();
        }
        #region 组件变量
        UISprite mSprite_Quality;
        UILabel mLabel_Name;
        UILabel mLabel_RoleDescribe;
        UILabel mLabel_Level;
        UILabel mLabel_Hp;
        UILabel mLabel_SkillLv;
        UISprite mSprite_SkillIcon;
        UILabel mLabel_SkillDescribe;
        UILabel mLabel_PeculiarityFirst;
        UILabel mLabel_PeculiaritySecond;
        UILabel mLabel_PeculiarityThird;
        UISprite mSprite_PeculiarityFirst;
        UISprite mSprite_PeculiaritySecond;
        UISprite mSprite_PeculiarityThird;
        UISprite mSprite_StrikerRole;
        UISprite mSprite_SweeperRole;
        UISprite mSprite_SniperRole;
        UISprite mSprite_WarriorRole;
        public Camera ViewCamera;
        #endregion
        /// <summary>
        /// Finds every widget by child name before InitHaveRole runs. OnShow and InitRoleInfo write
        /// to these fields, so they must be assigned first.
        /// </summary>
        protected override bool OnOpen()
        {
            mSprite_Quality = Sprite("Sprite_Quality");
            mLabel_Name = Label("Label_Name");
            mLabel_RoleDescribe = Label("Label_RoleDescribe");
            mLabel_Level = Label("Label_Level");
            mLabel_Hp = Label("Label_Hp");
            mLabel_SkillLv = Label("Label_SkillLv");
            mSprite_SkillIcon = Sprite("Sprite_SkillIcon");
            mLabel_SkillDescribe = Label("Label_SkillDescribe");
            mLabel_PeculiarityFirst = Label("Label_PeculiarityFirst");
            mLabel_PeculiaritySecond = Label("Label_PeculiaritySecond");
            mLabel_PeculiarityThird = Label("Label_PeculiarityThird");
            mSprite_PeculiarityFirst = Sprite("Sprite_Peculiarity_First");
            mSprite_PeculiaritySecond = Sprite("Sprite_Peculiarity_Second");
            mSprite_PeculiarityThird = Sprite("Sprite_Peculiarity_Third");
            mSprite_StrikerRole = Sprite("Sprite_StrikerRole");
            mSprite_SweeperRole = Sprite("Sprite_SweeperRole");
            mSprite_SniperRole = Sprite("Sprite_SniperRole");
            mSprite_WarriorRole = Sprite("Sprite_WarriorRole");
            ViewCamera = Helper.Find(WndObject.transform, "ViewCamera", false).GetComponent<Camera>();
            InitHaveRole();
            return base.OnOpen();
        }
        /// <summary>
        /// InitInfo reads the slots straight from GameDataManager, so it does not depend on
        /// BattleDic being built first.
        /// </summary>
        protected override bool OnShow()
        {
            InitInfo();

            InitialBattleDic();
            return base.OnShow();
        }
        /// <summary>
        /// Routes clicks by the clicked object's name. The four slot sprites map to the slot types
        /// Striker→SpeedRole, Sweeper→scopeRole, Sniper→snipeRole and Warrior→nearRole.
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Return":
                    WndResourceBattle.Instance.Show();
                    this.Close();
                    break;
                case "Button_Right":
                    ChangeRole(1);
                    break;
                case "Button_Left":
                    ChangeRole(-1);
                    break;
                case "Button_Confirm":
                    SaveAttackBattle(CurTypeIndex);
                    break;
                case "Button_ChangeWeapon":
                    ChangeWeapon(CurTypeIndex,mWeaponData);
                    break;
                case "Sprite_StrikerRole":
                    OnclickItemRole(PVPRESRoleType.SpeedRole);
                    break;
                case "Sprite_SweeperRole":
                    OnclickItemRole(PVPRESRoleType.scopeRole);
                    break;
                case "Sprite_SniperRole":
                    OnclickItemRole(PVPRESRoleType.snipeRole);
                    break;
                case "Sprite_WarriorRole":
                    OnclickItemRole(PVPRESRoleType.nearRole);
                    break;
            }
        }
        /// <summary>
        /// Sends UI_HideRole before clearing the lists. This lets the next OnOpen and OnShow
        /// rebuild them from GameDataManager.
        /// </summary>
        protected override bool OnClose()
        {
            var msg = new Message("UI_HideRole");
            Singleton<MsgManager>.Instance.SendMessage(msg);
            ClearData();
            return base.OnClose();
        }
        void ClearData()
        {
            mAlreadHaveRoles.Clear();
            BattleDic.Clear();
        }
        /// <summary>
        /// The button sound plays even when there is no weapon. With a weapon, this window hides
        /// and the weapon windows open with that weapon's type selected. ChangeWeaponComplete is
        /// registered so that returning from the list reopens this window.
        /// </summary>
        void ChangeWeapon(PVPRESRoleType weapontype,WeaponDataEntity wde)
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3); 
            if (wde == null)
                return;
            Hide();
            var msg = new Message("UI_HideRole");
            Singleton<MsgManager>.Instance.SendMessage(msg);
            // Passes a new entity built from the ResID to the weapon list rather than the
            // displayed object.
            WeaponDataEntity weaponde = new WeaponDataEntity(wde.ResID);
            WndWeapon.Instance.Open(false);
            WndWeapon.Instance.CurSelectWeaponType = weaponde.Type;
            WndWeaponList.Instance.Open(true);
            WndWeaponList.Instance.Label_Tips.text = Localization.Get("1020009");
            WndWeaponList.Instance.SelectWeapon(weaponde);
            WndWeaponList.Instance.OnReturnAction = ChangeWeaponComplete;
        }
        /// <summary>
        /// Shows the window again and reselects the slot that was active. The panel is then
        /// refilled with that slot's role and its current weapon from GameDataManager.
        /// </summary>
        void ChangeWeaponComplete()
        {
            Instance.Show();
            OnclickItemRole(CurTypeIndex);
        }
        /// <summary>
        /// Adds only slots that are set and not already keyed. OnShow can therefore run again, for
        /// example after returning from the weapon list, without Dictionary.Add throwing on a
        /// duplicate key.
        /// </summary>
        void InitialBattleDic()
        {
            if (Singleton<GameDataManager>.Instance.AttackSpeedRole != null && !BattleDic.ContainsKey(PVPRESRoleType.SpeedRole))
            {
                BattleDic.Add(PVPRESRoleType.SpeedRole, Singleton<GameDataManager>.Instance.AttackSpeedRole);
            }
            if (Singleton<GameDataManager>.Instance.AttackSnipeRole != null && !BattleDic.ContainsKey(PVPRESRoleType.snipeRole))
            {
                BattleDic.Add(PVPRESRoleType.snipeRole, Singleton<GameDataManager>.Instance.AttackSnipeRole);
            }
            if (Singleton<GameDataManager>.Instance.AttackScopeRole != null && !BattleDic.ContainsKey(PVPRESRoleType.scopeRole))
            {
                BattleDic.Add(PVPRESRoleType.scopeRole, Singleton<GameDataManager>.Instance.AttackScopeRole);
            }
            if (Singleton<GameDataManager>.Instance.AttackNearRole != null && !BattleDic.ContainsKey(PVPRESRoleType.nearRole))
            {
                BattleDic.Add(PVPRESRoleType.nearRole, Singleton<GameDataManager>.Instance.AttackNearRole);
            }
        }
        /// <summary>
        /// Steps through mAlreadHaveRoles with wraparound, starting from the index of mRoleData.
        /// This needs mRoleData to be non-null. For example, with 3 roles and the current one at
        /// index 2, a step of +1 gives 3, which is past 2, so it wraps to 0. A step of -1 from
        /// index 0 gives -1, which becomes 2. The current weapon is kept.
        /// </summary>
        void ChangeRole(int right = 1)
        {
            int CurRoleindex = GetCurRoleIndex();
            CurRoleindex += right;
            if (CurRoleindex < 0)
                CurRoleindex = mAlreadHaveRoles.Count - 1;
            else if (CurRoleindex > mAlreadHaveRoles.Count - 1)
                CurRoleindex = 0;
            mRoleData = mAlreadHaveRoles[CurRoleindex];
            InitRoleInfo(mRoleData, mWeaponData);
        }
        /// <summary>
        /// Finds mRoleData by ResID and returns 0 if it is not in the list. In that case ChangeRole
        /// moves from index 0.
        /// </summary>
        int GetCurRoleIndex()
        {
            int CurRoleindex = 0;
            for (int i = 0; i < mAlreadHaveRoles.Count; i++)
            {
                if (mAlreadHaveRoles[i].ResID == mRoleData.ResID)
                {
                    CurRoleindex = i;
                    break;
                }
            }
            return CurRoleindex;
        }
        /// <summary>
        /// Resets every slot icon to its _1 variant, then gives the clicked slot its _2 variant, or
        /// a fixed sprite if the slot is empty. The panel is redrawn only when the slot holds a
        /// role. If the slot is empty, mRoleData stays on the previous role, and Confirm would then
        /// save that role into this slot.
        /// </summary>
        void OnclickItemRole(PVPRESRoleType type)
        {
            CurTypeIndex = type;
            ResetItemroleSprite();
            switch (type)
            {
                case PVPRESRoleType.SpeedRole:
                    mSprite_StrikerRole.spriteName = Singleton<GameDataManager>.Instance.AttackSpeedRole == null ? "ui_weapon_role_wb_WQ02004_2" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackSpeedRole.ResID + "_2";
                    if (Singleton<GameDataManager>.Instance.AttackSpeedRole != null)
                    {
                        if (Singleton<GameDataManager>.Instance.CurSpeedWeapon != null)
                        {
                            InitRoleInfo(Singleton<GameDataManager>.Instance.AttackSpeedRole, Singleton<GameDataManager>.Instance.CurSpeedWeapon);
                        }
                        else
                        {
                            InitRoleInfo(Singleton<GameDataManager>.Instance.AttackSpeedRole, Singleton<GameDataManager>.Instance.CurSpeedWeapon);
                        }
                    }
                    break;
                case PVPRESRoleType.scopeRole:
                    mSprite_SweeperRole.spriteName = Singleton<GameDataManager>.Instance.AttackScopeRole == null ? "ui_weapon_role_wb_WQ02004_2" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackScopeRole.ResID + "_2";
                    if (Singleton<GameDataManager>.Instance.AttackScopeRole != null)
                    {
                        if (Singleton<GameDataManager>.Instance.CurScopeWeapon != null)
                        {
                            InitRoleInfo(Singleton<GameDataManager>.Instance.AttackScopeRole, Singleton<GameDataManager>.Instance.CurScopeWeapon);
                        }
                        else
                        {
                            InitRoleInfo(Singleton<GameDataManager>.Instance.AttackScopeRole, Singleton<GameDataManager>.Instance.CurScopeWeapon);
                        }
                    }
                    break;
                case PVPRESRoleType.snipeRole:
                    mSprite_SniperRole.spriteName = Singleton<GameDataManager>.Instance.AttackSnipeRole == null ? "ui_weapon_role_wb_WQ02004_2" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackSnipeRole.ResID + "_2";
                    if (Singleton<GameDataManager>.Instance.AttackSnipeRole != null)
                    {
                        if (Singleton<GameDataManager>.Instance.CurSnipeWeapon != null)
                        {
                            InitRoleInfo(Singleton<GameDataManager>.Instance.AttackSnipeRole, Singleton<GameDataManager>.Instance.CurSnipeWeapon);
                        }
                        else
                        {
                            InitRoleInfo(Singleton<GameDataManager>.Instance.AttackSnipeRole, Singleton<GameDataManager>.Instance.CurSnipeWeapon);
                        }
                    }
                    break;
                case PVPRESRoleType.nearRole:
                    mSprite_WarriorRole.spriteName = Singleton<GameDataManager>.Instance.AttackNearRole == null ? "ui_weapon_role_wb_WQ02004_2" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackNearRole.ResID + "_2";
                    if (Singleton<GameDataManager>.Instance.AttackNearRole != null)
                    {
                        if (Singleton<GameDataManager>.Instance.CurNearWeapon != null)
                        {
                            InitRoleInfo(Singleton<GameDataManager>.Instance.AttackNearRole, Singleton<GameDataManager>.Instance.CurNearWeapon);
                        }
                        else
                        {
                            InitRoleInfo(Singleton<GameDataManager>.Instance.AttackNearRole, Singleton<GameDataManager>.Instance.CurNearWeapon);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// DeleteOtherTypeRole runs first and reads mRoleData.ResID, so a role ends up in at most
        /// the chosen slot. The role is then stored in GameDataManager, its ResID is saved as a
        /// string under the slot's PlayerPrefs key, the slot icon is set to _2, and BattleDic is
        /// updated. The shared list is rebuilt last.
        /// </summary>
        void SaveAttackBattle(PVPRESRoleType type)
        {
            DeleteOtherTypeRole(type);
            switch (type)
            {
                case PVPRESRoleType.SpeedRole:
                    Singleton<GameDataManager>.Instance.AttackSpeedRole = mRoleData;
                    PlayerPrefs.SetString("AttackSpeedRoleID", string.Format("{0}", mRoleData.ResID));
                    mSprite_StrikerRole.spriteName = Singleton<GameDataManager>.Instance.AttackSpeedRole == null ?
                        string.Empty : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackSpeedRole.ResID + "_2";
                    if (BattleDic.ContainsKey(PVPRESRoleType.SpeedRole))
                    {
                        BattleDic[PVPRESRoleType.SpeedRole] = Singleton<GameDataManager>.Instance.AttackSpeedRole;
                    }
                    else
                    {
                        BattleDic.Add(PVPRESRoleType.SpeedRole, Singleton<GameDataManager>.Instance.AttackSpeedRole);
                    }
                    break;
                case PVPRESRoleType.scopeRole:
                    Singleton<GameDataManager>.Instance.AttackScopeRole = mRoleData;
                    PlayerPrefs.SetString("AttackScopeRoleID", string.Format("{0}", mRoleData.ResID));
                    mSprite_SweeperRole.spriteName = Singleton<GameDataManager>.Instance.AttackScopeRole == null ?
                        string.Empty : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackScopeRole.ResID + "_2";
                    if (BattleDic.ContainsKey(PVPRESRoleType.scopeRole))
                    {
                        BattleDic[PVPRESRoleType.scopeRole] = Singleton<GameDataManager>.Instance.AttackScopeRole;
                    }
                    else
                    {
                        BattleDic.Add(PVPRESRoleType.scopeRole, Singleton<GameDataManager>.Instance.AttackScopeRole);
                    }
                    break;
                case PVPRESRoleType.snipeRole:
                    Singleton<GameDataManager>.Instance.AttackSnipeRole = mRoleData;
                    PlayerPrefs.SetString("AttackSnipeRoleID", string.Format("{0}", mRoleData.ResID));
                    mSprite_SniperRole.spriteName = Singleton<GameDataManager>.Instance.AttackSnipeRole == null ?
                        string.Empty : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackSnipeRole.ResID + "_2";
                    if (BattleDic.ContainsKey(PVPRESRoleType.snipeRole))
                    {
                        BattleDic[PVPRESRoleType.snipeRole] = Singleton<GameDataManager>.Instance.AttackSnipeRole;
                    }
                    else
                    {
                        BattleDic.Add(PVPRESRoleType.snipeRole, Singleton<GameDataManager>.Instance.AttackSnipeRole);
                    }
                    break;
                case PVPRESRoleType.nearRole:
                    Singleton<GameDataManager>.Instance.AttackNearRole = mRoleData;
                    PlayerPrefs.SetString("AttackNearRoleID", string.Format("{0}", mRoleData.ResID));
                    mSprite_WarriorRole.spriteName = Singleton<GameDataManager>.Instance.AttackNearRole == null ?
                        string.Empty : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackNearRole.ResID + "_2";
                    if (BattleDic.ContainsKey(PVPRESRoleType.nearRole))
                    {
                        BattleDic[PVPRESRoleType.nearRole] = Singleton<GameDataManager>.Instance.AttackNearRole;
                    }
                    else
                    {
                        BattleDic.Add(PVPRESRoleType.nearRole, Singleton<GameDataManager>.Instance.AttackNearRole);
                    }
                    break;
            }
            UpdateAttackRoles();
        }

        /// <summary>
        /// Rebuilds the shared attack list in the fixed order speed, scope, snipe, near, skipping
        /// empty slots. For example, if only the speed and near slots are set, the list becomes
        /// [speed role, near role].
        /// </summary>
        void UpdateAttackRoles()
        {
            Singleton<GameDataManager>.Instance.mAttackRoles.Clear();
            if (Singleton<GameDataManager>.Instance.AttackSpeedRole != null)
            {
                Singleton<GameDataManager>.Instance.mAttackRoles.Add(Singleton<GameDataManager>.Instance.AttackSpeedRole);
            }
            if (Singleton<GameDataManager>.Instance.AttackScopeRole != null)
            {
                Singleton<GameDataManager>.Instance.mAttackRoles.Add(Singleton<GameDataManager>.Instance.AttackScopeRole);
            }
            if (Singleton<GameDataManager>.Instance.AttackSnipeRole != null)
            {
                Singleton<GameDataManager>.Instance.mAttackRoles.Add(Singleton<GameDataManager>.Instance.AttackSnipeRole);
            }
            if (Singleton<GameDataManager>.Instance.AttackNearRole != null)
            {
                Singleton<GameDataManager>.Instance.mAttackRoles.Add(Singleton<GameDataManager>.Instance.AttackNearRole);
            }
        }
        /// <summary>
        /// Looks for another slot in BattleDic holding a role with the same ResID as mRoleData. It
        /// clears that slot in GameDataManager, blanks its PlayerPrefs key and removes it from
        /// BattleDic. The slot has just been nulled, so its icon ternary always gives an empty
        /// sprite name.
        /// </summary>
        void DeleteOtherTypeRole(PVPRESRoleType roletype)
        {
            foreach (var battlrdicItem in BattleDic)
            {
                if (battlrdicItem.Value.ResID == mRoleData.ResID)
                {
                    if (battlrdicItem.Key != roletype)
                    {
                        switch (battlrdicItem.Key)
                        {
                            case PVPRESRoleType.SpeedRole:
                                Singleton<GameDataManager>.Instance.AttackSpeedRole = null;
                                PlayerPrefs.SetString("AttackSpeedRoleID", string.Empty);
                                mSprite_StrikerRole.spriteName = Singleton<GameDataManager>.Instance.AttackSpeedRole == null ?
                                    string.Empty : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackSpeedRole.ResID + "_1";
                                break;
                            case PVPRESRoleType.scopeRole:
                                Singleton<GameDataManager>.Instance.AttackScopeRole = null;
                                PlayerPrefs.SetString("AttackScopeRoleID", string.Empty);
                                mSprite_SweeperRole.spriteName = Singleton<GameDataManager>.Instance.AttackScopeRole == null ?
                                    string.Empty : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackScopeRole.ResID + "_1";
                                break;
                            case PVPRESRoleType.snipeRole:
                                Singleton<GameDataManager>.Instance.AttackSnipeRole = null;
                                PlayerPrefs.SetString("AttackSnipeRoleID", string.Empty);
                                mSprite_SniperRole.spriteName = Singleton<GameDataManager>.Instance.AttackSnipeRole == null ?
                                    string.Empty : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackSnipeRole.ResID + "_1";
                                break;
                            case PVPRESRoleType.nearRole:
                                Singleton<GameDataManager>.Instance.AttackNearRole = null;
                                PlayerPrefs.SetString("AttackNearRoleID", string.Empty);
                                mSprite_WarriorRole.spriteName = Singleton<GameDataManager>.Instance.AttackNearRole == null ?
                                    string.Empty : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackNearRole.ResID + "_1";
                                break;
                        }
                        BattleDic.Remove(battlrdicItem.Key);
                        // Leaving the loop right after Remove is required, because continuing to
                        // enumerate a dictionary after it changes throws. Only the first matching
                        // slot is cleared.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Sets all four icons to _1, then sets the speed slot again as _2, so the speed slot is
        /// drawn selected on show. The panel shows the speed role if one is set. Otherwise it falls
        /// back to an owned role.
        /// </summary>
        void InitInfo()
        {
            mSprite_StrikerRole.spriteName = Singleton<GameDataManager>.Instance.AttackSpeedRole == null ?
                                    string.Empty : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackSpeedRole.ResID + "_1";
            mSprite_SweeperRole.spriteName = Singleton<GameDataManager>.Instance.AttackScopeRole == null ?
                                    string.Empty : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackScopeRole.ResID + "_1";
            mSprite_SniperRole.spriteName = Singleton<GameDataManager>.Instance.AttackSnipeRole == null ?
                                    string.Empty : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackSnipeRole.ResID + "_1";
            mSprite_WarriorRole.spriteName = Singleton<GameDataManager>.Instance.AttackNearRole == null ?
                                    string.Empty : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackNearRole.ResID + "_1";
            mSprite_StrikerRole.spriteName = Singleton<GameDataManager>.Instance.AttackSpeedRole == null ?
                                    string.Empty : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackSpeedRole.ResID + "_2";
            if (Singleton<GameDataManager>.Instance.AttackSpeedRole != null)
            {
                InitRoleInfo(Singleton<GameDataManager>.Instance.AttackSpeedRole, Singleton<GameDataManager>.Instance.CurSpeedWeapon);
            }
            else
            {
                ShowRoleinfoFromHaveRoles(Singleton<GameDataManager>.Instance.CurSpeedWeapon);
            }
        }
        /// <summary>
        /// Relies on RoleLocks lining up with Roles by position. A role is kept only where its lock
        /// value is exactly 0.
        /// </summary>
        void InitHaveRole()
        {
            int index = 0;
            foreach (var rditem in Singleton<GameDataManager>.Instance.Roles)
            {
                if (Singleton<GameDataManager>.Instance.RoleLocks[index] == 0)
                {
                    mAlreadHaveRoles.Add(rditem);
                }
                index += 1;

            }
        }
        /// <summary>
        /// Shows the owned role at the field CurRoleindex with the speed slot's current weapon. The
        /// wde argument is not read.
        /// </summary>
        public void ShowRoleinfoFromHaveRoles(WeaponDataEntity wde)
        {
            InitRoleInfo(mAlreadHaveRoles[CurRoleindex], Singleton<GameDataManager>.Instance.CurSpeedWeapon);
        }
        /// <summary>
        /// Puts every filled slot icon on its _1 variant and blanks the icons of empty slots.
        /// </summary>
        void ResetItemroleSprite()
        {
            mSprite_StrikerRole.spriteName = Singleton<GameDataManager>.Instance.AttackSpeedRole == null ?
                string.Empty : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackSpeedRole.ResID + "_1";
            mSprite_SweeperRole.spriteName = Singleton<GameDataManager>.Instance.AttackScopeRole == null ?
                string.Empty : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackScopeRole.ResID + "_1";
            mSprite_SniperRole.spriteName = Singleton<GameDataManager>.Instance.AttackSnipeRole == null ?
                string.Empty : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackSnipeRole.ResID + "_1";
            mSprite_WarriorRole.spriteName = Singleton<GameDataManager>.Instance.AttackNearRole == null ?
                string.Empty : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.AttackNearRole.ResID + "_1";
        }
        /// <summary>
        /// Stores the role and weapon as the current selection and fills every label and sprite
        /// from the role. It ends by sending UI_ChangeRole with the role ID, plus WeaponID only
        /// when a weapon is given. Sends the message even when wde is null, so listeners receive a
        /// role ID with no WeaponID.
        /// </summary>
        public void InitRoleInfo(RoleDataEntity rde, WeaponDataEntity wde)
        {
            mRoleData = rde;
            mWeaponData = wde;
            // QualityValue is used directly as an index into WndRoleInfo.RoleQuality.
            mSprite_Quality.spriteName = WndRoleInfo.RoleQuality[rde.QualityValue];
            mLabel_Name.text = Localization.Get(rde.Name);
            mLabel_RoleDescribe.text = Localization.Get(rde.Description);
            mLabel_Level.text = rde.CurrentRoleLevel.ToString();
            mLabel_Hp.text = rde.MaxHp.ToString();
            mLabel_SkillLv.text = rde.CurrentSkillLevel.ToString();
            mSprite_SkillIcon.spriteName = rde.SkillIcon;
            // Each "$" in the localized skill text becomes the current damage value wrapped in an
            // NGUI colour tag. For example, a damage of 120 gives "[FFC62EFF]120[-]".
            mLabel_SkillDescribe.text = Localization.Get(rde.SkillDes).Replace("$", string.Format("[FFC62EFF]{0}[-]", rde.CurrentSkillDamageValue));
            List<string> Abilitys = rde._ROLE.Ability;
            mLabel_PeculiarityFirst.text = string.Empty;
            mLabel_PeculiaritySecond.text = string.Empty;
            // Each of the three ability rows gets the localized text and a visible sprite only if
            // the role has at least that many abilities. For example, with 2 abilities the first
            // two rows are filled, and the third row is emptied with its sprite hidden.
            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    mLabel_PeculiarityFirst.text = Abilitys.Count >= 1 ? Localization.Get(Abilitys[0]) : string.Empty;
                    mSprite_PeculiarityFirst.gameObject.SetActive(Abilitys.Count >= 1);
                }
                else if (i == 1)
                {
                    mLabel_PeculiaritySecond.text = Abilitys.Count >= 2 ? Localization.Get(Abilitys[1]) : string.Empty;
                    mSprite_PeculiaritySecond.gameObject.SetActive(Abilitys.Count >= 2);
                }
                else if (i == 2)
                {
                    mLabel_PeculiarityThird.text = Abilitys.Count >= 3 ? Localization.Get(Abilitys[2]) : string.Empty;
                    mSprite_PeculiarityThird.gameObject.SetActive(Abilitys.Count >= 3);
                }
            }
            var msg = new Message("UI_ChangeRole");
            msg.AddArg("ID", rde.ResID);
            if (wde != null)
                msg.AddArg("WeaponID", wde.ResID);
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }
    }
}
