/*
 * Drives one role entry in the role window's list. InitRoleItem fills the entry from a
 * RoleDataEntity: it sets the name, builds two sprite names from the role's ResID, and decides
 * whether the equip, lock and new-mark sprites show. A click on the Sprite_Select child plays a
 * sound and runs RoleItemSelected. That method moves the selected look from WndRole's
 * CurSelectedItem to this entry, shows the role in WndRoleInfo, broadcasts a UI_ChangeRole message
 * and clears the role's new mark. RoleItemEquiped moves the equip mark the same way through
 * CurEquipedItem. InitRoleItem has to run before any click, because selection reads the sprite
 * names and role data it stores.
 */
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 角色显示界面的Item: 角色头像
    /// </summary>
    public class ItemRole : WindowItem
    {
        private RoleDataEntity mEntity;
        private int mUnLockState;

        private UILabel mLabelName;
        private UILabel mLabelLv;
        private UISprite mSpriteIcon;
        private UISprite mSpriteArrow;
        private UISprite mSpriteSelect;
        private UILabel mLabelEquip;
        private UISprite mSpriteLock;
        private UISprite mSpriteNewMark;

        private UISprite mSprite_Select;
        private UISprite mSprite_Equip;
        private UILabel mLabel_Name;
        private UISprite mSprite_Lock;
        private UISprite mSprite_Point;

        /// <summary>
        /// Child widgets are looked up by object name through the base helpers, so these names must
        /// match the prefab's children. OnClicked compares against the same "Sprite_Select" name.
        /// </summary>
        public ItemRole(WindowBase owner, GameObject parent, string rename) 
            : base(owner, parent, rename)
        {
            mSprite_Select    = Sprite("Sprite_Select");
            mSprite_Equip     = Sprite("Sprite_Equip");
            mLabel_Name       = Label("Label_Name");
            mSprite_Lock      = Sprite("Sprite_Lock");
            mSprite_Point     = Sprite("Sprite_Point");
        }

        public static string ItemBackgroundPicture_NoSelected="ui_bp_tabbtn_bg";
        public static string ItemBackgroundPicture_IsSelected="ui_bp_tabbtn_selected";

        public override string PrefabName { get { return "ItemRole"; } }
        public RoleDataEntity Entity { get { return mEntity; } }

        public int UnLockState
        {
            get { return mUnLockState; }
            set { mUnLockState = value; }
        }

        public void SelectRoleItem()
        {
        }

        public void SetItemRoleData(int unlock, bool isSelect, bool isEquip, RoleDataEntity entity)
        {
        }

        public void SetUnLockState(int unlock)
        {
        }


        public void SetEquipState(bool equip)
        {
        }

        public void SetSelectState(bool select)
        {
        }

        public void RoleLvUpSucceed(RoleDataEntity entity)
        {
        }

        public void UpdateArrow()
        {
        }

        /// <summary>
        /// Holds whatever InitRoleItem last stored, and stays null until it runs.
        /// </summary>
        public RoleDataEntity RoleData { get { return mRoleData; } }

        protected override void OnClicked(GameObject go)
        {
            // Only an object named Sprite_Select reacts. Any other name falls through the switch
            // and nothing happens.
            switch (go.name)
            {
                case "Sprite_Select":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    RoleItemSelected();
                    break;
            }
        }

        private RoleDataEntity mRoleData;
        private string mNoSelectedIcon;
        private string mIsSelectedIcon;
        private bool mIsNew;

        /// <summary>
        /// 设置Role头像item的属性
        /// </summary>
        /// <param name="wde">Role数据</param>
        /// <param name="isEquiped">是否装备中</param>
        /// <param name="isSelected">是否被选中</param>
        /// <param name="isLocked">是否上锁</param>
        /// <param name="lvProgress">经验值进度</param>
        public void InitRoleItem(
            RoleDataEntity wde,
            bool isEquiped,
            bool isSelected,
            int isLocked,
            string name,
            float lvProgress)
        {
            // The entity is stored first because the new-mark lookup below reads its _ROLE.ID.
            mRoleData = wde;
            SetRoleItemEquiped(isEquiped);
            // A null or empty name leaves the label's current text in place.
            if (!string.IsNullOrEmpty(name))
            {
                mLabel_Name.text = Localization.Get(name);
            }
            // Both names come from ResID. For ResID 7 the entry shows ui_weapon_role_rb_7_1 when
            // unselected and ui_weapon_role_rb_7_2 when selected. They must be set before
            // SetRoleItemSelected, which reads them.
            mNoSelectedIcon = "ui_weapon_role_rb_" + wde.ResID + "_1";
            mIsSelectedIcon = "ui_weapon_role_rb_" + wde.ResID + "_2";

            SetRoleItemSelected(isSelected);

            SetRoleItemLock(isLocked);

            // The stored new-role flag, keyed by the role's ID, decides whether the Point marker
            // is visible.
            mIsNew = GameDataManager.Instance.GetNewRoleOrWeaponMark(GameDataManager.NewMarkType.NewRole, mRoleData._ROLE.ID);
            mSprite_Point.gameObject.SetActive(mIsNew);
        }
        /// <summary>
        /// Selected gives the "_2" sprite and a white label (255f / 255 is 1 per channel).
        /// Unselected gives the "_1" sprite and a light blue label. MakePixelPerfect then resizes
        /// the widget to the newly chosen sprite.
        /// </summary>
        private void SetRoleItemSelected(bool isSelected)
        {
            if (isSelected)
            {
                mSprite_Select.spriteName = mIsSelectedIcon;
                mLabel_Name.color = new Color(255f / 255, 255f / 255, 255f / 255);
            }
            else
            {
                mSprite_Select.spriteName = mNoSelectedIcon;
                mLabel_Name.color = new Color(0.47f, 0.83f, 0.94f);
            }

            mSprite_Select.MakePixelPerfect();
        }

        private void RoleItemSelected()
        {
            // Expects WndRole to already hold a CurSelectedItem. The old entry is cleared before
            // this one is marked. If this entry was already current, it is cleared and marked
            // again, so it ends up selected.
            Window<WndRole>.Instance.CurSelectedItem.SetRoleItemSelected(false);
            SetRoleItemSelected(true);
            Window<WndRole>.Instance.CurSelectedItem = this;
            WndRoleInfo.Instance.InitRoleInfo(mRoleData);

            // Listeners receive the role's ResID together with the currently equipped weapon's
            // ResID.
            var msg = new Message("UI_ChangeRole");
            msg.AddArg("ID", mRoleData.ResID);
            msg.AddArg("WeaponID", GameDataManager.Instance.CurWeapon.ResID);
            Singleton<MsgManager>.Instance.SendMessage(msg);

            if (mIsNew)
            {
                // The flag is written as false and then read back, so the marker follows the
                // stored value rather than a local guess.
                GameDataManager.Instance.SetNewRoleOrWeaponMark(GameDataManager.NewMarkType.NewRole, mRoleData._ROLE.ID, false);
                mIsNew = GameDataManager.Instance.GetNewRoleOrWeaponMark(GameDataManager.NewMarkType.NewRole, mRoleData._ROLE.ID);
                mSprite_Point.gameObject.SetActive(mIsNew);
            }


        }

        /// <summary>
        /// The equip sprite is visible exactly when isEquiped is true.
        /// </summary>
        private void SetRoleItemEquiped(bool isEquiped)
        {
            if (isEquiped)
            {
                mSprite_Equip.gameObject.SetActive(true);
            }
            else
            {
                mSprite_Equip.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 角色装备武器
        /// </summary>
        public void RoleItemEquiped()
        {

            // Follows the same swap order as selection and expects WndRole to already have a
            // CurEquipedItem.
            Window<WndRole>.Instance.CurEquipedItem.SetRoleItemEquiped(false);
            SetRoleItemEquiped(true);
            Window<WndRole>.Instance.CurEquipedItem = this;
        }


        public void SetRoleItemLock(int isLock)
        {
            // Only 0 hides the lock. Any other value, such as 1 or -1, shows it.
            if (isLock == 0)
            {
                mSprite_Lock.gameObject.SetActive(false);
            }
            else
            {
                mSprite_Lock.gameObject.SetActive(true);
            }

        }

    }
}
