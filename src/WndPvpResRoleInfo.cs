/*
 * Shows one character's stats, skill and traits for the PVP resource defence setup, and lets the
 * player put that character and a weapon into one of four defence slots (speed, scope, snipe,
 * near). OnOpen binds the widgets and builds the list of owned roles. OnShow reads the current
 * slot contents from GameDataManager, and clicks then go to ChangeRole, OnclickItemRole,
 * ChangeWeapon or SavedefendBattle, which refill the panel through InitRoleInfo. Saving writes the
 * chosen slot to GameDataManager, BattleDic, PlayerPrefs and the scene, then sends every defence
 * role to the server. Closing empties mAlreadHaveRoles and BattleDic, so the next open rebuilds
 * both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BeldeVia
{
    //PVP资源战防守角色资料界面
    public class WndPvpResRoleInfo : WindowT<WndPvpResRoleInfo>
    {
        /// <summary>
        /// Slot picked by the last OnclickItemRole call. Button_Confirm saves into this slot, and
        /// ChangeWeaponComplete reselects it.
        /// </summary>
        private PVPRESRoleType CurTypeIndex;      
        private RoleDataEntity mRoleData;              //角色数据
        private WeaponDataEntity mWeaponData;          //该角色的武器数据
        /// <summary>
        /// Index into mAlreadHaveRoles that ShowRoleinfoFromHaveRoles reads. Nothing in this class
        /// assigns it, so it keeps its default of 0.
        /// </summary>
        private  int CurRoleindex;
        //UI
        private UISprite mSprite_Quality;
        private UILabel mLabel_Name;
        private UILabel mLabel_RoleDescribe;
        private UILabel mLabel_Level;
        private UILabel mLabel_Hp;
        private UILabel mLabel_SkillLv;
        private UISprite mSprite_SkillIcon;
        private UILabel mLabel_SkillDescribe;
        private UILabel mLabel_PeculiarityFirst;
        private UILabel mLabel_PeculiaritySecond;
        private UILabel mLabel_PeculiarityThird;

        private UISprite mSprite_PeculiarityFirst;
        private UISprite mSprite_PeculiaritySecond;
        private UISprite mSprite_PeculiarityThird;

        private UISprite mSprite_StrikerRole;
        private UISprite mSprite_SweeperRole;
        private UISprite mSprite_SniperRole;
        private UISprite mSprite_WarriorRole;
       
        public Camera ViewCamera;
        /// <summary>
        /// Backing field for the lazily created Instance. SetInstanceNull resets it so the next
        /// access builds a new window object.
        /// </summary>
        private static WndPvpResRoleInfo mInstance = null;
        //parameter
        public List<RoleDataEntity> mAlreadHaveRoles = new List<RoleDataEntity>();
        /// <summary>
        /// Mirrors which owned role sits in each defence slot. InitialBattleDic fills it from
        /// GameDataManager, and SavedefendBattle and DeleteOtherTypeRole keep it in step.
        /// DeleteOtherTypeRole searches it by ResID to stop one role from holding two slots.
        /// </summary>
        public Dictionary<PVPRESRoleType,RoleDataEntity> BattleDic = new Dictionary<PVPRESRoleType,RoleDataEntity>();
        /// <summary>
        /// Read-only view of the role the panel shows now. Its value is whatever InitRoleInfo or
        /// ChangeRole last assigned.
        /// </summary>
        public RoleDataEntity RoleData { get { return mRoleData; } }

        #region Overrid Window
        //////////////////////////////////////////////////////////////////////////
        //Define Interfaces
        public override string PrefabName
        {
            get { return "WndPvpResRoleInfo"; }
        }

        /// <summary>
        /// Creates the window object on first access and also stores it in the base class's
        /// msInstance, so both instance references point at the same object.
        /// </summary>
        public static WndPvpResRoleInfo Instance//单例模式
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new WndPvpResRoleInfo();
                    mInstance.msInstance = mInstance;
                }
                return mInstance;
            }
        }
        //判断是否已创建
        public static bool Exist
        {
            // True only when an instance exists and its WndObject has been created. An instance
            // made by Instance but never opened still returns false.
            get { return mInstance != null && mInstance.WndObject != null; }
        }
        public static void NewbieCourseInit()
        {
            // Points the generic WindowT instance at this class's singleton, creating it if
            // needed, so code that goes through WindowT reaches the same window.
            WindowT<WndPvpResRoleInfo>.Instance = Instance;
        }

        protected override void SetInstanceNull()
        {
            // Clears the static reference before the base class does its own cleanup, so Instance
            // and Exist stop seeing the closed window.
            mInstance = null;
            base.SetInstanceNull();
        }

        protected override bool OnOpen()
        {
            // Binds each widget by its name in the prefab. These fields must be set before OnShow,
            // because InitInfo and InitRoleInfo write to them with no null checks.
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

            // Finds the ViewCamera child of the window object, passing false as Helper.Find's
            // third argument, and keeps its Camera component in the public field.
            ViewCamera = Helper.Find(WndObject.transform, "ViewCamera", false).GetComponent<Camera>();
            // Runs once per open. OnClose clears the list, so reopening does not add the same
            // roles twice.
            InitHaveRole();
            return base.OnOpen();
        }


        protected override bool OnShow()
        {
            // InitInfo runs first so the slot sprites and the panel match GameDataManager.
            // InitialBattleDic then adds only the slots that are missing, so showing the window
            // again never hits a duplicate key in Add.
            InitInfo();
            InitialBattleDic();
            return base.OnShow();
        }

        protected override void OnClicked(GameObject go)
        {
            // Sends each click to its action by GameObject name. The four slot sprites map as
            // Striker to SpeedRole, Sweeper to scopeRole, Sniper to snipeRole and Warrior to
            // nearRole. Confirm and ChangeWeapon act on the slot in CurTypeIndex.
            switch (go.name)
            {
                case "Button_Return"://返回按钮
                    WndPvpResMain.Instance.Show();
                    Close();
                    break;
                case "Button_Right":
                    ChangeRole(1);
                    break;
                case "Button_Left":
                    ChangeRole(-1);
                    break;
                case "Button_Confirm":
                    //确认按钮
                    SavedefendBattle(CurTypeIndex);
                    break;
                case "Button_ChangeWeapon":
                    //选择武器
                    ChangeWeapon(CurTypeIndex,mWeaponData);
                    break;
                case"Sprite_StrikerRole":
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

        protected override bool OnClose()
        {
           // Tells listeners to hide the role model before the lists are cleared, the same message
           // ChangeWeapon sends when it leaves this screen.
           Message mess = new Message("UI_HideRole");
            Singleton<MsgManager>.Instance.SendMessage(mess);
            ClearData();
            return base.OnClose();
        }
        #endregion
       #region function
        private void ClearData()
        {
            // Both collections are filled again on the next OnOpen and OnShow. Clearing them here
            // keeps stale roles and slots from one session out of the next.
            mAlreadHaveRoles.Clear();
            BattleDic.Clear();
        }
        /// <summary>
        /// Leaves this screen for the weapon list with the current weapon preselected. The callback
        /// set at the end brings the player back to the same slot.
        /// </summary>
        private void ChangeWeapon(PVPRESRoleType weapontype, WeaponDataEntity wde)
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            // Hide rather than Close, so mAlreadHaveRoles and BattleDic survive while the weapon
            // windows are in use.
            Hide();
            Message mess = new Message("UI_HideRole");
            Singleton<MsgManager>.Instance.SendMessage(mess);
            // Builds a new WeaponDataEntity from the ResID, so the weapon windows get their own
            // object rather than the one this panel holds. WndWeapon's selected type comes from
            // this new entity's Type.
            WeaponDataEntity CurWeaponDataEntity = new WeaponDataEntity(wde.ResID);
            WndWeapon.Instance.Open(false);
            WndWeapon.Instance.CurSelectWeaponType = CurWeaponDataEntity.Type;
            Window<WndWeaponList>.Instance.Open(true);
            Window<WndWeaponList>.Instance.Label_Tips.text = Localization.Get("1020009");
            Window<WndWeaponList>.Instance.SelectWeapon(CurWeaponDataEntity);
            // Runs when the player returns from the weapon list and reopens this window at the
            // slot they left.
            Window<WndWeaponList>.Instance.OnReturnAction = ChangeWeaponComplete;
        }
        private void ChangeWeaponComplete()
        {
            // Show triggers OnShow, which selects the speed slot through InitInfo. The next line
            // then switches back to the slot that was active before the weapon change.
            WndPvpResRoleInfo.Instance.Show();
            // Reloads that slot's role and its stored or current weapon from GameDataManager, so a
            // newly picked weapon appears in the panel and in the model message.
            OnclickItemRole(CurTypeIndex);
        }

        /// <summary>
        /// Copies each filled slot from GameDataManager into BattleDic. A slot that is null is
        /// skipped, and a key already present keeps its existing value.
        /// </summary>
        private void InitialBattleDic()
        {
            if (Singleton<GameDataManager>.Instance.SpeedRole != null && !BattleDic.ContainsKey(PVPRESRoleType.SpeedRole))
            {
                BattleDic.Add(PVPRESRoleType.SpeedRole, Singleton<GameDataManager>.Instance.SpeedRole);
            }
            if (Singleton<GameDataManager>.Instance.SnipeRole != null && !BattleDic.ContainsKey(PVPRESRoleType.snipeRole))
            {
                BattleDic.Add(PVPRESRoleType.snipeRole, Singleton<GameDataManager>.Instance.SnipeRole);
            }
            if (Singleton<GameDataManager>.Instance.ScopeRole != null && !BattleDic.ContainsKey(PVPRESRoleType.scopeRole))
            {
                BattleDic.Add(PVPRESRoleType.scopeRole, Singleton<GameDataManager>.Instance.ScopeRole);
            }
            if (Singleton<GameDataManager>.Instance.NearRole != null && !BattleDic.ContainsKey(PVPRESRoleType.nearRole))
            {
                BattleDic.Add(PVPRESRoleType.nearRole, Singleton<GameDataManager>.Instance.NearRole);
            }
                  

        }
        /// <summary>
        /// Steps through the owned roles with wrap-around while keeping the current weapon. With 3
        /// roles, index 2 plus 1 gives 3, which is above 2, so it becomes 0. Index 0 minus 1 gives
        /// -1, which becomes 2.
        /// </summary>
        private void ChangeRole(int right = 1)
        {
            // Takes its starting point from mRoleData's ResID rather than a stored index, so it
            // stays correct after a slot click has shown a different role.
            int curindex = GetCurRoleIndex();
            curindex += right;
            if (curindex < 0)
            {
                curindex =mAlreadHaveRoles.Count-1;
            }
            else if(curindex>mAlreadHaveRoles.Count-1)
            {
                curindex = 0;
            }
            mRoleData = mAlreadHaveRoles[curindex];
            InitRoleInfo(mRoleData, mWeaponData);

        }
        private int GetCurRoleIndex()
        {
            // Returns the first index whose ResID matches mRoleData. If no role matches, it
            // returns 0, so the next step starts from the first role.
            int i = 0;
            for (int j=0;j<mAlreadHaveRoles.Count;j++)
            {
                if(mAlreadHaveRoles[j].ResID==mRoleData.ResID)
                {
                    i = j;
                    break;
                }     
            }
            return i;
        }

        private void OnclickItemRole(PVPRESRoleType type)
        {
            // Resets every slot sprite to its "_1" form first, then gives only the clicked slot
            // its "_2" form, so one slot at a time looks selected.
            CurTypeIndex =type;
            ResetItemroleSprite();
            switch (type)
            { 
                case PVPRESRoleType.SpeedRole:
                    // An empty slot gets a fixed placeholder sprite name, and the panel is not
                    // refilled. It keeps showing the previous role and weapon, which Confirm would
                    // then save into this slot.
                    mSprite_StrikerRole.spriteName = Singleton<GameDataManager>.Instance.SpeedRole == null ? "ui_weapon_role_wb_WQ02004_2" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.SpeedRole.ResID + "_2";
                    if (Singleton<GameDataManager>.Instance.SpeedRole != null)
                    {
                        // Prefers the weapon stored for the slot and falls back to
                        // GameDataManager's current weapon of that kind. The other three cases
                        // follow the same pattern.
                        if (Singleton<GameDataManager>.Instance.SpeedRoleWeapon != null)
                        {
                            InitRoleInfo(Singleton<GameDataManager>.Instance.SpeedRole, Singleton<GameDataManager>.Instance.SpeedRoleWeapon);
                        }
                        else
                        {
                            InitRoleInfo(Singleton<GameDataManager>.Instance.SpeedRole, Singleton<GameDataManager>.Instance.CurSpeedWeapon);
                        }
                    }
                    break;
                case PVPRESRoleType.scopeRole:
                    mSprite_SweeperRole.spriteName = Singleton<GameDataManager>.Instance.ScopeRole == null ? "ui_weapon_role_wb_WQ02004_2" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.ScopeRole.ResID + "_2";
                    if (Singleton<GameDataManager>.Instance.ScopeRole != null)
                    {
                        if (Singleton<GameDataManager>.Instance.ScopeRoleWeapon != null)
                        {
                            InitRoleInfo(Singleton<GameDataManager>.Instance.ScopeRole, Singleton<GameDataManager>.Instance.ScopeRoleWeapon);
                        }
                        else
                        {
                            InitRoleInfo(Singleton<GameDataManager>.Instance.ScopeRole, Singleton<GameDataManager>.Instance.CurScopeWeapon);
                        }
                    }
                    break;
                case PVPRESRoleType.snipeRole:
                    mSprite_SniperRole.spriteName = Singleton<GameDataManager>.Instance.SnipeRole == null ? "ui_weapon_role_wb_WQ02004_2" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.SnipeRole.ResID + "_2";
                    if (Singleton<GameDataManager>.Instance.SnipeRole != null)
                    {
                        if (Singleton<GameDataManager>.Instance.SnipeRoleWeapon != null)
                        {
                            InitRoleInfo(Singleton<GameDataManager>.Instance.SnipeRole, Singleton<GameDataManager>.Instance.SnipeRoleWeapon);
                        }
                        else
                        {
                            InitRoleInfo(Singleton<GameDataManager>.Instance.SnipeRole, Singleton<GameDataManager>.Instance.CurSnipeWeapon);
                        }
                    }
                    break;
                case PVPRESRoleType.nearRole:

                    mSprite_WarriorRole.spriteName = Singleton<GameDataManager>.Instance.NearRole == null ? "ui_weapon_role_wb_WQ02004_2" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.NearRole.ResID + "_2";
                    if (Singleton<GameDataManager>.Instance.NearRole != null)
                    {
                        if (Singleton<GameDataManager>.Instance.NearRoleWeapon != null)
                        {
                            InitRoleInfo(Singleton<GameDataManager>.Instance.NearRole,Singleton<GameDataManager>.Instance.NearRoleWeapon);
                        }
                        else
                        {
                            InitRoleInfo(Singleton<GameDataManager>.Instance.NearRole, Singleton<GameDataManager>.Instance.CurNearWeapon);
                        }
                    }
                break;
            }                       
          
        }


        private void SavedefendBattle(PVPRESRoleType type)
        {
            // Must run before this slot is assigned. If mRoleData already fills another slot, that
            // slot is emptied first, so one role never defends two slots.
            DeleteOtherTypeRole(type);
            switch (type)
            {
                case PVPRESRoleType.SpeedRole:
                    // Removes the slot's previous occupant from the scene before the new role is
                    // created in the same slot.
                    if (Singleton<GameDataManager>.Instance.SpeedRole != null)
                    {
                        Singleton<PvpResMainManager>.Instance.DeleteRoleFromScene(Singleton<GameDataManager>.Instance.SpeedRole);
                    }
                    Singleton<GameDataManager>.Instance.SpeedRole = mRoleData;
                    // Replaces an existing entry or adds a new one, depending on whether the key
                    // exists, because Add would throw on a key already present.
                    if (BattleDic.ContainsKey(PVPRESRoleType.SpeedRole))
                    {
                        BattleDic[PVPRESRoleType.SpeedRole] = Singleton<GameDataManager>.Instance.SpeedRole;
                    }
                    else
                    {
                        BattleDic.Add(PVPRESRoleType.SpeedRole, Singleton<GameDataManager>.Instance.SpeedRole);
                    }
                    // Stores the slot as "ResID-RealLevel-CurrentSkillLevel-WeaponResID". For
                    // example, role 1001 at level 5 with skill level 3 and weapon 2001 gives
                    // "1001-5-3-2001". The other slots use their own keys in the same format.
                    PlayerPrefs.SetString("PVPRESspeedroleID",string.Format("{0}-{1}-{2}-{3}",mRoleData.ResID,mRoleData.RealLevel,mRoleData.CurrentSkillLevel,mWeaponData.ResID));
                    mSprite_StrikerRole.spriteName = Singleton<GameDataManager>.Instance.SpeedRole == null ? "" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.SpeedRole.ResID + "_2";
                    // Creates the new role in the scene for this slot. The other three cases
                    // repeat these steps with their own GameDataManager property, PlayerPrefs key
                    // and sprite.
                    Singleton<PvpResMainManager>.Instance.CreateRole(mRoleData, PVPRESRoleType.SpeedRole);
                    break;
                case PVPRESRoleType.scopeRole:
                    if (Singleton<GameDataManager>.Instance.ScopeRole != null)
                    {
                        Singleton<PvpResMainManager>.Instance.DeleteRoleFromScene(Singleton<GameDataManager>.Instance.ScopeRole);
                    }
                    Singleton<GameDataManager>.Instance.ScopeRole = mRoleData;
                    if (BattleDic.ContainsKey(PVPRESRoleType.scopeRole))
                    {
                        BattleDic[PVPRESRoleType.scopeRole] = Singleton<GameDataManager>.Instance.ScopeRole;
                    }
                    else
                    {
                        BattleDic.Add(PVPRESRoleType.scopeRole, Singleton<GameDataManager>.Instance.ScopeRole);
                    }

                    PlayerPrefs.SetString("PVPRESscoperoleID", string.Format("{0}-{1}-{2}-{3}", mRoleData.ResID, mRoleData.RealLevel, mRoleData.CurrentSkillLevel, mWeaponData.ResID));
                    mSprite_SweeperRole.spriteName = Singleton<GameDataManager>.Instance.ScopeRole == null ? "" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.ScopeRole.ResID + "_2";
                    Singleton<PvpResMainManager>.Instance.CreateRole(mRoleData, PVPRESRoleType.scopeRole);
                    break;
                case PVPRESRoleType.snipeRole:
                    if (Singleton<GameDataManager>.Instance.SnipeRole != null)
                    {
                        Singleton<PvpResMainManager>.Instance.DeleteRoleFromScene(Singleton<GameDataManager>.Instance.SnipeRole);
                    }
                    Singleton<GameDataManager>.Instance.SnipeRole = mRoleData;
                    if (BattleDic.ContainsKey(PVPRESRoleType.snipeRole))
                    {
                        BattleDic[PVPRESRoleType.snipeRole] = Singleton<GameDataManager>.Instance.SnipeRole;
                    }
                    else
                    {
                        BattleDic.Add(PVPRESRoleType.snipeRole, Singleton<GameDataManager>.Instance.SnipeRole);
                    }

                    PlayerPrefs.SetString("PVPRESsniperoleID", string.Format("{0}-{1}-{2}-{3}", mRoleData.ResID, mRoleData.RealLevel, mRoleData.CurrentSkillLevel, mWeaponData.ResID));
                    mSprite_SniperRole.spriteName = Singleton<GameDataManager>.Instance.SnipeRole == null ? "" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.SnipeRole.ResID + "_2";
                    Singleton<PvpResMainManager>.Instance.CreateRole(mRoleData, PVPRESRoleType.snipeRole);
                    break;
                case PVPRESRoleType.nearRole:
                    if (Singleton<GameDataManager>.Instance.NearRole != null)
                    {
                        Singleton<PvpResMainManager>.Instance.DeleteRoleFromScene(Singleton<GameDataManager>.Instance.NearRole);
                    }
                    Singleton<GameDataManager>.Instance.NearRole = mRoleData;
                    if (BattleDic.ContainsKey(PVPRESRoleType.nearRole))
                    {
                        BattleDic[PVPRESRoleType.nearRole] = Singleton<GameDataManager>.Instance.NearRole;
                    }
                    else
                    {
                        BattleDic.Add(PVPRESRoleType.nearRole, Singleton<GameDataManager>.Instance.NearRole);
                    }

                    PlayerPrefs.SetString("PVPRESnearroleID", string.Format("{0}-{1}-{2}-{3}", mRoleData.ResID, mRoleData.RealLevel, mRoleData.CurrentSkillLevel, mWeaponData.ResID));
                    mSprite_WarriorRole.spriteName = Singleton<GameDataManager>.Instance.NearRole == null ? "" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.NearRole.ResID + "_2";
                    Singleton<PvpResMainManager>.Instance.CreateRole(mRoleData, PVPRESRoleType.nearRole);
                    break;                   
            }
                                  
            // After any one slot changes, all the defence roles that GameDataManager returns are
            // sent in one request, not just the slot that changed.
            PB.CH_UPDATE_RES_DEFEND data = new PB.CH_UPDATE_RES_DEFEND();
            data.roles.AddRange( Singleton<GameDataManager>.Instance.GetDefenceRoles().ToArray());
            Singleton<AccountDataManager>.Instance.UpdatePVPResDefence(data, UpdateDefenceSuccess, UpdateDefenceFail);
        }
        public void UpdateDefenceSuccess(PB.HC_UPDATE_RES_DEFEND date)
        {
        }
        public void UpdateDefenceFail()
        {
        }

        private void DeleteOtherTypeRole(PVPRESRoleType roletype)
        {
            // Finds a slot other than roletype that holds a role with mRoleData's ResID. It clears
            // that slot in GameDataManager, blanks its PlayerPrefs key and sprite, and drops it
            // from BattleDic. A match in the target slot itself is left alone.
            foreach (var bd in BattleDic)
            {
                // Compares by ResID, not by reference, so the same role counts as a match even
                // when it is held by different objects.
                if (bd.Value.ResID == mRoleData.ResID)
                {
                    if (bd.Key != roletype)
                    {
                        switch (bd.Key)
                        {
                            case PVPRESRoleType.SpeedRole:
                                Singleton<GameDataManager>.Instance.SpeedRole = null;
                                PlayerPrefs.SetString("PVPRESspeedroleID","");
                                mSprite_StrikerRole.spriteName = Singleton<GameDataManager>.Instance.SpeedRole == null ? "" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.SpeedRole.ResID + "_1";
                                break;
                            case PVPRESRoleType.scopeRole:
                                Singleton<GameDataManager>.Instance.ScopeRole = null;
                                PlayerPrefs.SetString("PVPRESscoperoleID", "");
                                mSprite_SweeperRole.spriteName = Singleton<GameDataManager>.Instance.ScopeRole == null ? "" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.ScopeRole.ResID + "_1";
                                break;
                            case PVPRESRoleType.snipeRole:
                                Singleton<GameDataManager>.Instance.SnipeRole = null;
                                PlayerPrefs.SetString("PVPRESsniperoleID", "");
                                mSprite_SniperRole.spriteName = Singleton<GameDataManager>.Instance.SnipeRole == null ? "" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.SnipeRole.ResID + "_1";
                                break;
                            case PVPRESRoleType.nearRole:
                                Singleton<GameDataManager>.Instance.NearRole = null;
                                PlayerPrefs.SetString("PVPRESnearroleID", "");
                                mSprite_WarriorRole.spriteName = Singleton<GameDataManager>.Instance.NearRole == null ? "" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.NearRole.ResID + "_1";
                                break;
                        }
                        // Only one slot is removed. Leaving the loop right after Remove means the
                        // enumeration never continues over the changed dictionary.
                        BattleDic.Remove(bd.Key);
                        break;
                    }
                }
            }          
        }
        private void InitInfo()
        {
            // Gives each filled slot its "_1" sprite and each empty slot an empty name, drawing
            // the four slots from GameDataManager.
            mSprite_StrikerRole.spriteName = Singleton<GameDataManager>.Instance.SpeedRole == null ? "" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.SpeedRole.ResID + "_1";
            mSprite_SweeperRole.spriteName = Singleton<GameDataManager>.Instance.ScopeRole == null ? "" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.ScopeRole.ResID + "_1";
            mSprite_SniperRole.spriteName = Singleton<GameDataManager>.Instance.SnipeRole == null ? "" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.SnipeRole.ResID + "_1";
            mSprite_WarriorRole.spriteName = Singleton<GameDataManager>.Instance.NearRole == null ? "" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.NearRole.ResID + "_1";

            // Overwrites the speed slot with its "_2" form, so the speed slot opens as the
            // selected one.
            mSprite_StrikerRole.spriteName = Singleton<GameDataManager>.Instance.SpeedRole == null ? "" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.SpeedRole.ResID + "_2";
            // With a speed role, shows it with its stored weapon, or the current speed weapon when
            // none is stored. Without one, it shows an owned role instead.
            if (Singleton<GameDataManager>.Instance.SpeedRole != null)
            {
                InitRoleInfo(Singleton<GameDataManager>.Instance.SpeedRole,Singleton<GameDataManager>.Instance.SpeedRoleWeapon ?? Singleton<GameDataManager>.Instance.CurSpeedWeapon);
            }
            else
            {
                // Uses the current speed weapon in every case, whatever slot this becomes.
                ShowRoleinfoFromHaveRoles(Singleton<GameDataManager>.Instance.CurSpeedWeapon);
            }
        }
        private void InitHaveRole()
        {
            int i = 0;
            // Roles and RoleLocks are matched by position. Only roles whose RoleLocks entry at the
            // same index is 0 go into the list.
            foreach(RoleDataEntity rde in Singleton<GameDataManager>.Instance.Roles)
            {
                if (Singleton<GameDataManager>.Instance.RoleLocks[i] == 0)
                {
                    mAlreadHaveRoles.Add(rde); 
                }
                i++;
            }
        }
        public void ShowRoleinfoFromHaveRoles(WeaponDataEntity wde)
        {
            // Shows the owned role at CurRoleindex with the current speed weapon. If
            // mAlreadHaveRoles is empty, indexing it here fails.
            InitRoleInfo(mAlreadHaveRoles[CurRoleindex],Singleton<GameDataManager>.Instance.CurSpeedWeapon);
        }

        private void ResetItemroleSprite()
        {
            // Same "_1" or empty pattern as the start of InitInfo. OnclickItemRole calls it before
            // highlighting the clicked slot.
            mSprite_StrikerRole.spriteName = Singleton<GameDataManager>.Instance.SpeedRole == null ? "" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.SpeedRole.ResID + "_1";
            mSprite_SweeperRole.spriteName = Singleton<GameDataManager>.Instance.ScopeRole == null ? "" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.ScopeRole.ResID + "_1";
            mSprite_SniperRole.spriteName = Singleton<GameDataManager>.Instance.SnipeRole == null ? "" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.SnipeRole.ResID + "_1";
            mSprite_WarriorRole.spriteName = Singleton<GameDataManager>.Instance.NearRole == null ? "" : "ui_weapon_role_rb_" + Singleton<GameDataManager>.Instance.NearRole.ResID + "_1";
        }
       //初始化界面
        public void InitRoleInfo(RoleDataEntity rde,WeaponDataEntity wde)
        {
            // Everything else reads these two fields. ChangeRole keeps the weapon, ChangeWeapon
            // passes mWeaponData, and SavedefendBattle persists the weapon's ResID.
            mRoleData = rde;
            mWeaponData = wde;
           
            // Indexes WndRoleInfo.RoleQuality directly by QualityValue, so the value must be a
            // valid index into that collection.
            mSprite_Quality.spriteName = WndRoleInfo.RoleQuality[rde.QualityValue];
            mLabel_Name.text = Localization.Get(rde.Name);
            mLabel_RoleDescribe.text = Localization.Get(rde.Description);
            mLabel_Level.text = rde.CurrentRoleLevel.ToString();
            mLabel_Hp.text = rde.MaxHp.ToString();
            mLabel_SkillLv.text = rde.CurrentSkillLevel.ToString();
            mSprite_SkillIcon.spriteName = rde.SkillIcon;
            // Puts the skill damage value into the localized text in place of each "$", wrapped in
            // NGUI colour markup. For example, "Deals $ damage" with a value of 120 becomes "Deals
            // [FFC62EFF]120[-] damage".
            mLabel_SkillDescribe.text = Localization.Get(rde.SkillDes).Replace("$", string.Format("[FFC62EFF]{0}[-]", rde.CurrentSkillDamageValue));
            // Trait names come from the role's _ROLE.Ability list, which holds up to three
            // localization keys.
            List<String> tempPeculiarity = rde._ROLE.Ability;
            mLabel_PeculiarityFirst.text = string.Empty;
            mLabel_PeculiaritySecond.text = string.Empty;
            // Fills each of the three trait rows only when the list is long enough. With 2 traits,
            // rows one and two show text and icons, and row three is blank with its icon hidden.
            // With 0 traits, all three rows are empty.
            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    mLabel_PeculiarityFirst.text = tempPeculiarity.Count >= 1 ? Localization.Get(tempPeculiarity[0]) : string.Empty;
                    mSprite_PeculiarityFirst.gameObject.SetActive(tempPeculiarity.Count >= 1);
                }
                else if (i == 1)
                {
                    mLabel_PeculiaritySecond.text = tempPeculiarity.Count >= 2 ? Localization.Get(tempPeculiarity[1]) : string.Empty;
                    mSprite_PeculiaritySecond.gameObject.SetActive(tempPeculiarity.Count >= 2);
                }
                else if (i == 2)
                {
                    mLabel_PeculiarityThird.text = tempPeculiarity.Count >= 3 ? Localization.Get(tempPeculiarity[2]) : string.Empty;
                    mSprite_PeculiarityThird.gameObject.SetActive(tempPeculiarity.Count >= 3);
                }
               
            }       
            // Sends the shown role's ResID and weapon ResID to listeners, so the role model in
            // view can match the panel. wde must not be null here.
            Message mess = new Message("UI_ChangeRole");
            mess.AddArg("ID", rde.ResID);
            mess.AddArg("WeaponID", wde.ResID);
            Singleton<MsgManager>.Instance.SendMessage(mess); 
        }

        #endregion

    }
}
