/*
 * Drives one weapon entry in the weapon list window. InitWeaponItem fills it from a
 * WeaponDataEntity: it sets the name, builds two sprite names from ResID, and decides whether the
 * equip, lock and new marks show. Selection moves the selected look from WndWeaponList's
 * CurSelectedItem to this entry and shows the weapon in WndWeaponInfo. Selection can come from a
 * click, which also plays a sound and clears the stored new flag, or from TriggerOnclick, which
 * does neither. WeaponItemEquiped moves the equip mark through CurEquipedItem and also works when
 * no entry is equipped yet.
 */
using System;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 武器显示界面的Item: 武器
    /// </summary>
    public class ItemWeapon : WindowItem
    {
        private WeaponDataEntity mEntity;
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
        /// Child widgets are found by name, and "Sprite_Select" is the same name OnClicked reacts
        /// to.
        /// </summary>
        public ItemWeapon(WindowBase owner, GameObject parent, string rename) 
            : base(owner, parent, rename)
        {
            mSprite_Select    = Sprite("Sprite_Select");
            mSprite_Equip     = Sprite("Sprite_Equip");
            mLabel_Name       = Label("Label_Name");
            mSprite_Lock      = Sprite("Sprite_Lock");
            mSprite_Point     = Sprite("Sprite_Point");
        }

        public static string ItemBackgroundPicture_NoSelected = "ui_bp_tabbtn_bg";
        public static string ItemBackgroundPicture_IsSelected = "ui_bp_tabbtn_selected";

        public override string PrefabName { get { return "ItemWeapon"; } }
        public WeaponDataEntity Entity { get { return mEntity; } }

        public int UnLockState
        {
            get { return mUnLockState; }
            set { mUnLockState = value; }
        }

        public void SelectWeaponItem()
        {
        }

        public void SetItemWeaponData(int unlock, bool isSelect, bool isEquip, WeaponDataEntity entity)
        {
        }

        public void SetArrow()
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

        public void WeaponLvUpSucceed(WeaponDataEntity entity)
        {
        }

        /// <summary>
        /// Returns the entity stored by InitWeaponItem, or null before it runs.
        /// </summary>
        public WeaponDataEntity WeaponData { get { return mWeaponData; } }
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Sprite_Select":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    WeaponItemSelected();
                    // The new mark is cleared only after a real click on Sprite_Select. The stored
                    // flag is cleared through GameDataManager using the weapon's ID, then the
                    // marker is hidden.
                    if (mIsNewLock)
                    {
                        GameDataManager.Instance.SetWeaponIsNotNewLock(mWeaponData._WEAPON.ID);
                        mIsNewLock = false;
                        mSprite_Point.gameObject.SetActive(mIsNewLock);
                    }
                    break;
            }
        }

        /// <summary>
        /// Selects the entry from code without the click sound, and leaves the new mark and its
        /// stored flag untouched.
        /// </summary>
        public void TriggerOnclick()
        {
            WeaponItemSelected();
        }

        private WeaponDataEntity mWeaponData;
        private string mNoSelectedIcon;
        private string mIsSelectedIcon;
        private bool mIsNewLock;
        /// <summary>
        /// 设置weapon头像item的属性
        /// </summary>
        /// <param name="wde">weapon数据</param>
        /// <param name="isEquiped">是否装备中</param>
        /// <param name="isSelected">是否被选中</param>
        /// <param name="isLocked">是否上锁</param>
        /// <param name="isNewLock">是否新武器</param>
        /// <param name="lvProgress">经验值进度</param>
        public void InitWeaponItem(
            WeaponDataEntity wde,
            bool isEquiped,
            bool isSelected,
            int isLocked,
            int isNewLock,
            string name = "",
            float lvProgress = 0)
        {
            mWeaponData = wde;
            // Only exactly 1 counts as new. A value of 0, 2 or -1 leaves the marker hidden.
            mIsNewLock = isNewLock.Equals(1);
            SetWeaponItemEquiped(isEquiped);
            if (!string.IsNullOrEmpty(name))
            {
                mLabel_Name.text = Localization.Get(name);
            }
            // For ResID 3 the names become ui_weapon_role_wb_3_1 and ui_weapon_role_wb_3_2. They
            // must exist before SetWeaponItemSelected reads them.
            mNoSelectedIcon = "ui_weapon_role_wb_" + wde.ResID + "_1";
            mIsSelectedIcon = "ui_weapon_role_wb_" + wde.ResID + "_2";

            SetWeaponItemSelected(isSelected);

            SetWeaponItemLock(isLocked);

            mSprite_Point.gameObject.SetActive(mIsNewLock);
        }

        /// <summary>
        /// Selected gives the "_2" sprite and a white label. Unselected gives the "_1" sprite and a
        /// light blue label. MakePixelPerfect resizes the widget to the chosen sprite.
        /// </summary>
        private void SetWeaponItemSelected(bool isSelected)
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

        private void WeaponItemSelected()
        {
            // Expects CurSelectedItem to be set already. The previous entry is cleared before this
            // one is marked and becomes current. The info panel is then refilled, and no message
            // is sent.
            Window<WndWeaponList>.Instance.CurSelectedItem.SetWeaponItemSelected(false);
            SetWeaponItemSelected(true);
            Window<WndWeaponList>.Instance.CurSelectedItem = this;
            WndWeaponInfo.Instance.InitWeaponInfo(mWeaponData);
        }

        private void SetWeaponItemEquiped(bool isEquiped)
        {
            // The equip sprite's visibility follows isEquiped directly.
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
        /// 武器装备武器
        /// </summary>
        public void WeaponItemEquiped()
        {
            // Skipping the reset when CurEquipedItem is null lets the very first equip succeed.
            // This entry then becomes the current equipped one.
            if (Window<WndWeaponList>.Instance.CurEquipedItem != null)
            {
                Window<WndWeaponList>.Instance.CurEquipedItem.SetWeaponItemEquiped(false);
            }

            SetWeaponItemEquiped(true);
            Window<WndWeaponList>.Instance.CurEquipedItem = this;
        }


        public void SetWeaponItemLock(int isLock)
        {
            // A value of 0 hides the lock, and every other value shows it.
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
