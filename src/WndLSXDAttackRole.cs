/*
 * A window for assigning one owned role to each of four attack slots (speed, scope, snipe, near)
 * and previewing that role's stats with the slot's weapon. OnOpen binds the widgets and collects
 * the unlocked roles into mAlreadHaveRoles. OnShow paints the slot icons, mirrors
 * GameDataManager's LSXDAttack* roles into BattleDic and shows lock overlays on locked slots.
 * Clicking a slot makes it CurTypeIndex, the arrows cycle the previewed role, and Confirm writes
 * that role into the selected slot in GameDataManager and PlayerPrefs. Every preview passes
 * through InitRoleInfo, which sends "UI_ChangeRole"; closing sends "UI_HideRole" and empties both
 * collections so the next open rebuilds them.
 */
using System;
using UnityEngine;
using BeldeVia;
using System.Collections.Generic;
using BeldeVia.Data;
using BeldeVia.Deploy;

namespace BeldeVia
{
	public class WndLSXDAttackRole: WindowT
	{
		/// <summary>
		/// Created lazily by Instance and reset by SetInstanceNull, so the next Instance call
		/// builds a fresh window.
		/// </summary>
		private static WndLSXDAttackRole mInstance = null;

		/// <summary>
		/// Slot chosen by the last accepted slot click; Confirm and ChangeWeapon both act on it.
		/// </summary>
		private PVPRESRoleType CurTypeIndex;
		/// <summary>
		/// Role shown in the preview, set by InitRoleInfo and ChangeRole; Confirm stores this role
		/// into the selected slot.
		/// </summary>
		private RoleDataEntity mRoleData;
		/// <summary>
		/// Weapon given to the last InitRoleInfo call; ChangeRole keeps it while cycling roles, and
		/// ChangeWeapon starts from it.
		/// </summary>
		private WeaponDataEntity mWeaponData;
		/// <summary>
		/// Index into mAlreadHaveRoles used by ShowRoleinfoFromHaveRoles; nothing in this class
		/// assigns it after initialisation, so it stays 0.
		/// </summary>
		private int CurRoleindex=0;

		//角色信息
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

		/// <summary>
		/// Slot buttons; their sprite names end in "_1" when unselected and "_2" when selected, or
		/// use the two block icons when the slot is empty.
		/// </summary>
		private UISprite mSprite_StrikerRole;
		private UISprite mSprite_SweeperRole;
		private UISprite mSprite_SniperRole;
		private UISprite mSprite_WarriorRole;
		/// <summary>
		/// Lock overlays, bound in OnOpen to objects named Speed/Scope/Snipe/Near rather than after
		/// the slot sprites.
		/// </summary>
		private UISprite mSprite_StrikerRoleLock;
		private UISprite mSprite_SweeperRoleLock;
		private UISprite mSprite_SniperRoleLock;
		private UISprite mSprite_WarriorRoleLock;
		private UILabel mLabel_StrikerRoleTip;
		private UILabel mLabel_SweeperRoleTip;
		private UILabel mLabel_SniperRoleTip;
		private UILabel mLabel_WarriorRoleTip;

		public UnityEngine.Camera ViewCamera;

		/// <summary>
		/// Empty-slot icons: the selected variant appears when an empty slot is clicked, the
		/// unselected one otherwise.
		/// </summary>
		private string mBlockSelectIcon="ui_bp_tabbtn_selected";
		private string mBlockUnSelectIcon="ui_bp_tabbtn_bg";
		/// <summary>
		/// Owned roles in GameDataManager.Roles order; filled by InitHaveRole on open, cleared on
		/// close, and cycled by ChangeRole.
		/// </summary>
		public List<RoleDataEntity> mAlreadHaveRoles=new List<RoleDataEntity>();
		//战斗中的角色
		public Dictionary<PVPRESRoleType,RoleDataEntity> BattleDic=new Dictionary<PVPRESRoleType, RoleDataEntity>();

		static Dictionary<string,int> bpk;
		public RoleDataEntity RoleData{
			get{
				return this.mRoleData;
			}
		}
		public override string PrefabName
		{
			get{ return "WndLSXDAttackRole";}
		}

		/// <summary>
		/// Creates the window on first access and also records it in the base class's msInstance
		/// field.
		/// </summary>
		public static WndLSXDAttackRole Instance
		{
			get
			{
				if (mInstance == null){
					mInstance = new WndLSXDAttackRole();
					mInstance.msInstance=mInstance;
				}
				return mInstance;
			}
		}

		/// <summary>
		/// True only when the singleton exists and its window object has been loaded.
		/// </summary>
		public static bool Exist
		{
			get { return mInstance != null && mInstance.WndObject != null;}
		}

		/// <summary>
		/// Publishes this window, creating it if needed, as the shared WindowT.Instance.
		/// </summary>
		public static void NewbieCourseInit(){
			WindowT.Instance=Instance;
		}

		protected override void SetInstanceNull()
		{
			WndLSXDAttackRole.mInstance = (WndLSXDAttackRole) null;
			base.SetInstanceNull();
		}

		/// <summary>
		/// Each widget is looked up by child object name, so renaming an object in the prefab
		/// leaves its field unbound. InitHaveRole appends to the list, so it relies on OnClose
		/// clearing that list to avoid duplicate roles on a reopen.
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
			mSprite_StrikerRoleLock = Sprite("Sprite_SpeedLock");
			mSprite_SweeperRoleLock = Sprite("Sprite_ScopeLock");
			mSprite_SniperRoleLock = Sprite("Sprite_SnipeLock");
			mSprite_WarriorRoleLock = Sprite("Sprite_NearLock");
			mLabel_StrikerRoleTip=Label("Label_SpeedTip");
			mLabel_SweeperRoleTip=Label("Label_ScopeTip");
			mLabel_SniperRoleTip=Label("Label_SnipeTip");
			mLabel_WarriorRoleTip=Label("Label_NearTip");

			InitHaveRole();

			return base.OnOpen();
		}

		/// <summary>
		/// Runs again whenever the window is re-shown, for example after returning from weapon
		/// selection, so every slot icon and the preview are repainted from GameDataManager.
		/// </summary>
		protected override bool OnShow ()
		{
			InitInfo ();
			InitialBattleDic ();
			CheckRoleLock ();
			return base.OnShow();
		}

		/// <summary>
		/// CheckLock returns true when a slot is usable, so each overlay is active only for a
		/// locked slot; the indices 0 to 3 are matched against WeaponType values.
		/// </summary>
		private void CheckRoleLock(){
			this.mSprite_StrikerRoleLock.gameObject.SetActive(!CheckLock(0));
			this.mSprite_SweeperRoleLock.gameObject.SetActive(!CheckLock(1));
			this.mSprite_SniperRoleLock.gameObject.SetActive(!CheckLock(2));
			this.mSprite_WarriorRoleLock.gameObject.SetActive(!CheckLock(3));
		}

		/// <summary>
		/// The speed type is always open. The other three open when the player's CurrentLevel
		/// reaches EquipmentCopyUnlock[type].TargetType or when the PlayerPrefs flag
		/// "LSXDRole_Lock_n" is 1. Any other value returns false. Example: level 12, TargetType 15
		/// and no flag gives false, so the lock overlay shows. OnclickItemRole passes a
		/// PVPRESRoleType cast to int, so a slot is checked against whichever WeaponType has the
		/// same number.
		/// </summary>
		private bool CheckLock(int type){
			switch (type) {
			case (int)WeaponType.EWT_Speed:
				return true;
			case (int)WeaponType.EWT_Scope:
				if (Singleton<GameDataManager>.Instance.Player.CurrentLevel >= Singleton<GameDataManager>.Instance.Player.EquipmentCopyUnlock [type].TargetType || UnityEngine.PlayerPrefs.GetInt("LSXDRole_Lock_1",0)==1) {
					return true;
				}
				break;
			case (int)WeaponType.EWT_Snipe:
				if (Singleton<GameDataManager>.Instance.Player.CurrentLevel >= Singleton<GameDataManager>.Instance.Player.EquipmentCopyUnlock [type].TargetType || UnityEngine.PlayerPrefs.GetInt("LSXDRole_Lock_2",0)==1) {
					return true;
				}
				break;
			case (int)WeaponType.EWT_Near:
				if (Singleton<GameDataManager>.Instance.Player.CurrentLevel >= Singleton<GameDataManager>.Instance.Player.EquipmentCopyUnlock [type].TargetType || UnityEngine.PlayerPrefs.GetInt("LSXDRole_Lock_3",0)==1) {
					return true;
				}
				break;
			}
			return false;
		}

		/// <summary>
		/// Dispatches on the clicked GameObject's name. Return shows the equipment copy window and
		/// refreshes its role info before this window closes.
		/// </summary>
		protected override void OnClicked(GameObject go)
		{
			switch (go.name) {
			case "Button_Return":
				Window<WndDailyCopyOfEquip>.Instance.Show ();
				Window<WndDailyCopyOfEquip>.Instance.InitRoleInfo ();
				Close ();
				break;
			case "Button_Right":
				ChangeRole (1);
				break;
			case "Button_Left":
				ChangeRole (-1);
				break;
			case "Button_Confirm":
				SaveAttackBattle (CurTypeIndex);
				break;
			case "Button_ChangeWeapon":
				ChangeWeapon (CurTypeIndex, mWeaponData);
				break;
			case "Sprite_StrikerRole":
				OnclickItemRole (PVPRESRoleType.SpeedRole);
				break;
			case "Sprite_SweeperRole":
				OnclickItemRole (PVPRESRoleType.scopeRole);
				break;
			case "Sprite_SniperRole":
				OnclickItemRole (PVPRESRoleType.snipeRole);
				break;
			case "Sprite_WarriorRole":
				OnclickItemRole (PVPRESRoleType.nearRole);
				break;
			}
		}

		/// <summary>
		/// Tells listeners to hide the role model, then clears the per-open lists.
		/// </summary>
		protected override bool OnClose()
		{
			Message msg = new Message ("UI_HideRole");
			Singleton<MsgManager>.Instance.SendMessage (msg);
			ClearData ();
			return base.OnClose();
		}

		private void ClearData(){
			mAlreadHaveRoles.Clear ();
			BattleDic.Clear ();
		}

		/// <summary>
		/// Hides rather than closes this window, so mAlreadHaveRoles, BattleDic and CurTypeIndex
		/// survive while the weapon windows are open. wde must be non-null because its ResID is
		/// read at once.
		/// </summary>
		private void ChangeWeapon(PVPRESRoleType weapontype,WeaponDataEntity wde)
		{
			Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
			Hide ();
			Message msg = new Message ("UI_HideRole");
			Singleton<MsgManager>.Instance.SendMessage (msg);

			// A new entity is built from the ResID, and its Type picks the weapon category shown
			// in WndWeapon.
			WeaponDataEntity newde = new WeaponDataEntity (wde.ResID);
			WndWeapon.Instance.Open (false);
			WndWeapon.Instance.CurSelectWeaponType = newde.Type;
			// The flag is true only while the list window opens and preselects the weapon, and is
			// reset immediately afterwards.
			Global.WeaponListDisplayCanUse=true;
			Window<WndWeaponList>.Instance.Open (true);
			Window<WndWeaponList>.Instance.Label_Tips.text = Localization.Get("1020009");
			Window<WndWeaponList>.Instance.SelectWeapon (newde);
			// The list window calls this back when it returns, which brings this window back.
			Window<WndWeaponList>.Instance.OnReturnAction = ChangeWeaponComplete;
			Global.WeaponListDisplayCanUse=false;
		}

		/// <summary>
		/// Show runs OnShow again, repainting from the speed slot, so the previously selected slot
		/// is clicked again to restore its preview with its possibly changed weapon.
		/// </summary>
		private void ChangeWeaponComplete(){
			Instance.Show ();	
			OnclickItemRole(CurTypeIndex);
		}

		/// <summary>
		/// Adds only slots that are filled and not yet present, so repeated OnShow calls never hit
		/// a duplicate-key Add; existing entries are left as they are.
		/// </summary>
		private void InitialBattleDic(){
			if (Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole != null && !BattleDic.ContainsKey (PVPRESRoleType.SpeedRole)) {
				BattleDic.Add (PVPRESRoleType.SpeedRole, Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole);
			}
			if (Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole != null && !BattleDic.ContainsKey (PVPRESRoleType.snipeRole)) {
				BattleDic.Add (PVPRESRoleType.snipeRole, Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole);
			}
			if (Singleton<GameDataManager>.Instance.LSXDAttackScopeRole != null && !BattleDic.ContainsKey (PVPRESRoleType.scopeRole)) {
				BattleDic.Add (PVPRESRoleType.scopeRole, Singleton<GameDataManager>.Instance.LSXDAttackScopeRole);
			}
			if (Singleton<GameDataManager>.Instance.LSXDAttackNearRole != null && !BattleDic.ContainsKey (PVPRESRoleType.nearRole)) {
				BattleDic.Add (PVPRESRoleType.nearRole, Singleton<GameDataManager>.Instance.LSXDAttackNearRole);
			}
		}

		/// <summary>
		/// Steps through owned roles with wrap-around and keeps the current weapon. Example with
		/// three roles: from index 2 with +1 you get 3, which wraps to 0; from 0 with -1 you get
		/// -1, which wraps to 2. At least one owned role is required, because index 0 is read.
		/// </summary>
		private void ChangeRole(int right=1){
			int curindex=GetCurRoleIndex ();
			curindex += right;
			if (curindex < 0) {
				curindex = mAlreadHaveRoles.Count - 1;
			} else if (curindex > mAlreadHaveRoles.Count - 1) {
				curindex = 0;
			}
			mRoleData = mAlreadHaveRoles[curindex];
			InitRoleInfo(mRoleData,mWeaponData);
		}

		/// <summary>
		/// Linear search by ResID that returns 0 when the previewed role is not in the list, so
		/// cycling from an unlisted role moves to a neighbour of the first entry. mRoleData must
		/// already be set, which OnShow's InitInfo does.
		/// </summary>
		private int GetCurRoleIndex(){
			int CurRoleIndex = 0;
			for (int i = 0; i < mAlreadHaveRoles.Count; i++) {
				if (mAlreadHaveRoles [i].ResID == mRoleData.ResID) {
					CurRoleIndex = i;
					break;
				}
			}
			return CurRoleIndex;
		}

		/// <summary>
		/// Clicks on locked slots are ignored. Otherwise every slot sprite is reset, the current
		/// role is first previewed with this slot's weapon, and the clicked sprite is marked
		/// selected. If the slot holds a role, that role replaces the preview, so an empty slot
		/// keeps showing the previously previewed role with the slot's weapon.
		/// </summary>
		private void OnclickItemRole(PVPRESRoleType type){
			if (!CheckLock ((int)type)) {
				return;
			}
			CurTypeIndex = type;
			ResetItemroleSprite ();
			switch (type) {
			case PVPRESRoleType.SpeedRole:
				InitRoleInfo (mRoleData,Singleton<GameDataManager>.Instance.CurSpeedWeapon);
				this.mSprite_StrikerRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole==null?mBlockSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole.ResID+"_2";
				if (Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole != null) {
					if (Singleton<GameDataManager>.Instance.CurSpeedWeapon != null) {
						InitRoleInfo (Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole, Singleton<GameDataManager>.Instance.CurSpeedWeapon);
					} else {
						InitRoleInfo (Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole,Singleton<GameDataManager>.Instance.CurSpeedWeapon);
					}
				}
				break;
			case PVPRESRoleType.scopeRole:
				InitRoleInfo (mRoleData,Singleton<GameDataManager>.Instance.CurScopeWeapon);
				this.mSprite_SweeperRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackScopeRole==null?mBlockSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackScopeRole.ResID+"_2";
				if (Singleton<GameDataManager>.Instance.LSXDAttackScopeRole != null) {
					if (Singleton<GameDataManager>.Instance.CurScopeWeapon != null) {
						InitRoleInfo (Singleton<GameDataManager>.Instance.LSXDAttackScopeRole, Singleton<GameDataManager>.Instance.CurScopeWeapon);
					} else {
						InitRoleInfo (Singleton<GameDataManager>.Instance.LSXDAttackScopeRole,Singleton<GameDataManager>.Instance.CurScopeWeapon);
					}
				}
				break;
			case PVPRESRoleType.snipeRole:
				InitRoleInfo (mRoleData,Singleton<GameDataManager>.Instance.CurSnipeWeapon);
				this.mSprite_SniperRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole==null?mBlockSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole.ResID+"_2";
				if (Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole != null) {
					if (Singleton<GameDataManager>.Instance.CurSnipeWeapon != null) {
						InitRoleInfo (Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole, Singleton<GameDataManager>.Instance.CurSnipeWeapon);
					} else {
						InitRoleInfo (Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole, Singleton<GameDataManager>.Instance.CurSnipeWeapon);
					}
				}
				break;
			case PVPRESRoleType.nearRole:
				InitRoleInfo (mRoleData,Singleton<GameDataManager>.Instance.CurNearWeapon);
				this.mSprite_WarriorRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackNearRole==null?mBlockSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackNearRole.ResID+"_2";
				if (Singleton<GameDataManager>.Instance.LSXDAttackNearRole != null) {
					if (Singleton<GameDataManager>.Instance.CurNearWeapon != null) {
						InitRoleInfo (Singleton<GameDataManager>.Instance.LSXDAttackNearRole, Singleton<GameDataManager>.Instance.CurNearWeapon);
					} else {
						InitRoleInfo (Singleton<GameDataManager>.Instance.LSXDAttackNearRole,Singleton<GameDataManager>.Instance.CurNearWeapon);
					}
				}
				break;
			}
		}

		/// <summary>
		/// Frees the role from any other slot first, so one role never occupies two slots. It then
		/// stores mRoleData in GameDataManager, persists its ResID as a string under the slot's
		/// PlayerPrefs key, marks the sprite selected and upserts BattleDic. Example: a role in the
		/// speed slot confirmed into snipe clears the speed slot and its key, and snipe then holds
		/// that role.
		/// </summary>
		private void SaveAttackBattle(PVPRESRoleType type){
			DeleteOtherTypeRole (type);
			switch (type) {
			case PVPRESRoleType.SpeedRole:
				Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole = mRoleData;
				PlayerPrefs.SetString("LSXDAttackSpeedRoleID",string.Format("{0}",mRoleData.ResID));
				this.mSprite_StrikerRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole==null?mBlockUnSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole.ResID+"_2";
				if (BattleDic.ContainsKey (PVPRESRoleType.SpeedRole)) {
					BattleDic [PVPRESRoleType.SpeedRole] = Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole;
				} else {
					BattleDic.Add (PVPRESRoleType.SpeedRole, Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole);
				}
				break;
			case PVPRESRoleType.scopeRole:
				Singleton<GameDataManager>.Instance.LSXDAttackScopeRole = mRoleData;
				PlayerPrefs.SetString("LSXDAttackScopeRoleID",string.Format("{0}",mRoleData.ResID));
				this.mSprite_SweeperRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackScopeRole==null?mBlockUnSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackScopeRole.ResID+"_2";
				if (BattleDic.ContainsKey (PVPRESRoleType.scopeRole)) {
					BattleDic [PVPRESRoleType.scopeRole] = Singleton<GameDataManager>.Instance.LSXDAttackScopeRole;
				} else {
					BattleDic.Add (PVPRESRoleType.scopeRole, Singleton<GameDataManager>.Instance.LSXDAttackScopeRole);
				}
				break;
			case PVPRESRoleType.snipeRole:
				Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole = mRoleData;
				PlayerPrefs.SetString("LSXDAttackSnipeRoleID",string.Format("{0}",mRoleData.ResID));
				this.mSprite_SniperRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole==null?mBlockUnSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole.ResID+"_2";
				if (BattleDic.ContainsKey (PVPRESRoleType.snipeRole)) {
					BattleDic [PVPRESRoleType.snipeRole] = Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole;
				} else {
					BattleDic.Add (PVPRESRoleType.snipeRole, Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole);
				}
				break;
			case PVPRESRoleType.nearRole:
				Singleton<GameDataManager>.Instance.LSXDAttackNearRole = mRoleData;
				PlayerPrefs.SetString("LSXDAttackNearRoleID",string.Format("{0}",mRoleData.ResID));
				this.mSprite_WarriorRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackNearRole==null?mBlockUnSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackNearRole.ResID+"_2";
				if (BattleDic.ContainsKey (PVPRESRoleType.nearRole)) {
					BattleDic [PVPRESRoleType.nearRole] = Singleton<GameDataManager>.Instance.LSXDAttackNearRole;
				} else {
					BattleDic.Add (PVPRESRoleType.nearRole, Singleton<GameDataManager>.Instance.LSXDAttackNearRole);
				}
				break;
			}
		}

		/// <summary>
		/// Rebuilds GameDataManager.mAttackRoles from the Attack* roles, not the LSXDAttack* ones,
		/// in the fixed order speed, scope, snipe, near, skipping empty slots.
		/// </summary>
		private void UpdateAttackRoles(){
			Singleton<GameDataManager>.Instance.mAttackRoles.Clear ();
			if (Singleton<GameDataManager>.Instance.AttackSpeedRole != null) {
				Singleton<GameDataManager>.Instance.mAttackRoles.Add (Singleton<GameDataManager>.Instance.AttackSpeedRole);
			}
			if (Singleton<GameDataManager>.Instance.AttackScopeRole != null) {
				Singleton<GameDataManager>.Instance.mAttackRoles.Add (Singleton<GameDataManager>.Instance.AttackScopeRole);
			}
			if (Singleton<GameDataManager>.Instance.AttackSnipeRole != null) {
				Singleton<GameDataManager>.Instance.mAttackRoles.Add (Singleton<GameDataManager>.Instance.AttackSnipeRole);
			}
			if (Singleton<GameDataManager>.Instance.AttackNearRole != null) {
				Singleton<GameDataManager>.Instance.mAttackRoles.Add (Singleton<GameDataManager>.Instance.AttackNearRole);
			}
		}

		/// <summary>
		/// Looks for an entry whose role has the previewed role's ResID under a different slot,
		/// then empties that slot in GameDataManager, PlayerPrefs and the icon. A match in the
		/// target slot itself is left alone, because SaveAttackBattle overwrites it.
		/// </summary>
		private void DeleteOtherTypeRole(PVPRESRoleType roletype){
			foreach (var roleitem in BattleDic) {
				if (roleitem.Value.ResID.Equals (mRoleData.ResID)) {
					if (roleitem.Key != roletype) {
						switch (roleitem.Key) {
						case PVPRESRoleType.SpeedRole:
							Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole = null;
							PlayerPrefs.SetString ("LSXDAttackSpeedRoleID","");
							this.mSprite_StrikerRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole==null?mBlockUnSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole.ResID+"_1";
							break;
						case PVPRESRoleType.scopeRole:
							Singleton<GameDataManager>.Instance.LSXDAttackScopeRole = null;
							PlayerPrefs.SetString ("LSXDAttackScopeRoleID","");
							this.mSprite_SweeperRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackScopeRole==null?mBlockUnSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackScopeRole.ResID+"_1";
							break;
						case PVPRESRoleType.snipeRole:
							Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole = null;
							PlayerPrefs.SetString ("LSXDAttackSnipeRoleID","");
							this.mSprite_SniperRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole==null?mBlockUnSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole.ResID+"_1";
							break;
						case PVPRESRoleType.nearRole:
							Singleton<GameDataManager>.Instance.LSXDAttackNearRole = null;
							PlayerPrefs.SetString ("LSXDAttackNearRoleID","");
							this.mSprite_WarriorRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackNearRole==null?mBlockUnSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackNearRole.ResID+"_1";
							break;
						}
						// The break right after Remove stops the foreach, since continuing to
						// enumerate a Dictionary after changing it throws; one removal is enough
						// while each role holds at most one slot.
						BattleDic.Remove (roleitem.Key);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Paints every slot as unselected, then marks the speed slot selected and previews its
		/// role. An empty speed slot falls back to an owned role instead.
		/// </summary>
		private void InitInfo()
		{
			mSprite_StrikerRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole==null?mBlockUnSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole.ResID+"_1";
			mSprite_SweeperRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackScopeRole==null?mBlockUnSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackScopeRole.ResID+"_1";
			mSprite_SniperRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole==null?mBlockUnSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole.ResID+"_1";
			mSprite_WarriorRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackNearRole==null?mBlockUnSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackNearRole.ResID+"_1";

			mSprite_StrikerRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole==null?mBlockUnSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole.ResID+"_2";
			if (Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole != null) {
				InitRoleInfo (Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole,Singleton<GameDataManager>.Instance.CurSpeedWeapon);
			} else {
				ShowRoleinfoFromHaveRoles (Singleton<GameDataManager>.Instance.CurSpeedWeapon);
			}
		}

		/// <summary>
		/// RoleLocks is read in parallel with Roles by position, and a 0 entry means the role is
		/// owned. Example: RoleLocks {0,1,0} adds the first and third roles.
		/// </summary>
		private void InitHaveRole(){
			int index = 0;
			foreach (RoleDataEntity rde in Singleton<GameDataManager>.Instance.Roles) {
				if (Singleton<GameDataManager>.Instance.RoleLocks [index] == 0) {
					mAlreadHaveRoles.Add (rde);
				}
				index++;
			}
		}

		/// <summary>
		/// Previews owned role CurRoleindex with the speed slot's current weapon.
		/// </summary>
		public void ShowRoleinfoFromHaveRoles(WeaponDataEntity wde){
			InitRoleInfo (mAlreadHaveRoles [CurRoleindex], Singleton<GameDataManager>.Instance.CurSpeedWeapon);
		}

		/// <summary>
		/// Puts every slot into its unselected look, so the slot that OnclickItemRole then marks is
		/// the only one shown as selected.
		/// </summary>
		private void ResetItemroleSprite(){
			mSprite_StrikerRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole==null?mBlockUnSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole.ResID+"_1";
			mSprite_SweeperRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackScopeRole==null?mBlockUnSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackScopeRole.ResID+"_1";
			mSprite_SniperRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole==null?mBlockUnSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole.ResID+"_1";
			mSprite_WarriorRole.spriteName = Singleton<GameDataManager>.Instance.LSXDAttackNearRole==null?mBlockUnSelectIcon:"ui_weapon_role_rb_"+Singleton<GameDataManager>.Instance.LSXDAttackNearRole.ResID+"_1";
		}

		/// <summary>
		/// Makes rde and wde the current preview, which is what Confirm and ChangeWeapon later use.
		/// Quality indexes WndRoleInfo.RoleQuality by QualityValue. wde must be non-null because
		/// its ResID goes into the message.
		/// </summary>
		public void InitRoleInfo(RoleDataEntity rde,WeaponDataEntity wde){
			this.mRoleData = rde;
			this.mWeaponData = wde;
			mSprite_Quality.spriteName = WndRoleInfo.RoleQuality[rde.QualityValue];
			mLabel_Name.text = Localization.Get(rde.Name);
			mLabel_RoleDescribe.text = Localization.Get(rde.Description);
			mLabel_Level.text = rde.CurrentRoleLevel.ToString();
			mLabel_Hp.text = rde.MaxHp.ToString();
			mLabel_SkillLv.text = rde.CurrentSkillLevel.ToString();
			mSprite_SkillIcon.spriteName = rde.SkillIcon;
			// Each "$" in the localized text becomes the damage value in an NGUI colour tag.
			// Example: "Deals $ damage" with 120 becomes "Deals [FFC62EFF]120[-] damage".
			mLabel_SkillDescribe.text = Localization.Get(rde.SkillDes).Replace("$",string.Format("[FFC62EFF]{0}[-]",rde.CurrentSkillDamageValue));
			List<string> Ability = rde._ROLE.Ability;
			mLabel_PeculiarityFirst.text = string.Empty;
			mLabel_PeculiaritySecond.text = string.Empty;
			// Up to three abilities are shown. Slots past Ability.Count get an empty label and a
			// hidden icon, so with two abilities the third row is blank.
			for (int i = 0; i < 3; i++) {
				if (i == 0) {
					mLabel_PeculiarityFirst.text = Ability.Count>=1?Localization.Get (Ability [0]):string.Empty;
					this.mSprite_PeculiarityFirst.gameObject.SetActive (Ability.Count>=1);
				} else if (i == 1) {
					mLabel_PeculiaritySecond.text = Ability.Count>=2?Localization.Get (Ability [1]):string.Empty;
					this.mSprite_PeculiaritySecond.gameObject.SetActive (Ability.Count>=2);
				} else if (i == 2) {
					mLabel_PeculiarityThird.text = Ability.Count>=3?Localization.Get (Ability [2]):string.Empty;
					this.mSprite_PeculiarityThird.gameObject.SetActive (Ability.Count>=3);
				}
			}
			// Listeners receive the role and weapon IDs so the displayed model can change to match
			// the preview.
			Message msg = new Message ("UI_ChangeRole");
			msg.AddArg ("ID", rde.ResID);
			msg.AddArg ("WeaponID", wde.ResID);
			Singleton<MsgManager>.Instance.SendMessage (msg);
		}

		/// <summary>
		/// Returns the change-weapon button through the singleton rather than this instance.
		/// </summary>
		public UIButton GetNewbieCourseUIButton_ChangeWeapon(){
			return Instance.UButton ("Button_ChangeWeapon");
		}
	}
}
