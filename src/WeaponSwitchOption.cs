/*
 * Drives one weapon-type button: its collider, type icon, selection background and lock sprite.
 * InitOption stores the type, locks or unlocks the button, draws the selected or normal look and
 * picks the player's current weapon of that type. SelectOptin later redraws only the selected look
 * for the stored type, so InitOption must have run first.
 */
using UnityEngine;

namespace BeldeVia
{
    public class WeaponSwitchOption
    {
        /// <summary>
        /// 武器选择按钮
        /// </summary>
        UnityEngine.BoxCollider mButton_WeaponSwitch_1;

        /// <summary>
        /// 武器选择图标
        /// </summary>
        UISprite mSprite_Icon;

        /// <summary>
        /// 武器选择背景图片
        /// </summary>
        UISprite mSprite_Select;

        /// <summary>
        /// 武器选择图片 
        /// </summary>
        UISprite mSprite_Lock;

        /// <summary>
        /// 武器类型实体
        /// </summary>
        WeaponDataEntity mWeaponEnity;
        public WeaponDataEntity WeaponEnity
        {
            get
            {
                return mWeaponEnity;
            }
        }
        /// <summary>
        /// 当前类型
        /// </summary>
        int mType;

        public BoxCollider Button_WeaponSwitch_1
        {
            get { return mButton_WeaponSwitch_1; }
        }
        public WeaponSwitchOption(UnityEngine.BoxCollider bWeaponSwitch_1, UISprite sIcon, UISprite sSelect, UISprite sLock)
        {
            mButton_WeaponSwitch_1 = bWeaponSwitch_1;
            mSprite_Icon = sIcon;
            mSprite_Select = sSelect;
            mSprite_Lock = sLock;
        }

        /// <summary>
        /// type indexes the static icon arrays of WndLevelReady, which hold four names each, so it
        /// must be 0 to 3.
        /// </summary>
        public void InitOption(int type, bool isDisabled, bool isSelected, float progress)
        {
            mType = type;
            // A disabled option turns its collider off, so it can't be clicked, and shows the lock
            // sprite.
            if (isDisabled == true)
            {
                mButton_WeaponSwitch_1.enabled = false;
                mSprite_Lock.gameObject.SetActive(true);
            }
            else
            {
                mButton_WeaponSwitch_1.enabled = true;
                mSprite_Lock.gameObject.SetActive(false);
            }
            if (isSelected == true)
            {
                mSprite_Icon.spriteName = WndLevelReady.WeaponTypeIcons_Click_1[type];
                mSprite_Select.spriteName = ItemWeapon.ItemBackgroundPicture_IsSelected;
                // The selected background is drawn 200 wide, against 180 when not selected;
                // SelectOptin uses the same pair.
                mSprite_Select.width = 200;
            }
            else
            {
                mSprite_Icon.spriteName = WndLevelReady.WeaponTypeIcons_Normal_1[type];
                mSprite_Select.spriteName = ItemWeapon.ItemBackgroundPicture_NoSelected;
                mSprite_Select.width = 180;
            }

            // Type numbers map 0 to speed, 1 to scope, 2 to snipe and 3 to near. Any other value
            // leaves the previous entity in place, and the entity is null when the player has no
            // weapon of that type.
            switch (type)
            {
                case 0: mWeaponEnity = Singleton<GameDataManager>.Instance.CurSpeedWeapon; break;
                case 1: mWeaponEnity = Singleton<GameDataManager>.Instance.CurScopeWeapon; break;
                case 2: mWeaponEnity = Singleton<GameDataManager>.Instance.CurSnipeWeapon; break;
                case 3: mWeaponEnity = Singleton<GameDataManager>.Instance.CurNearWeapon; break;
            }
        }

        public void SelectOptin(bool isSelected)
        {
            if (isSelected == true)
            {
                // Uses mType saved by InitOption, so only the look changes; the lock state and
                // entity stay as InitOption set them.
                mSprite_Icon.spriteName = WndLevelReady.WeaponTypeIcons_Click_1[mType];
                mSprite_Select.spriteName = ItemWeapon.ItemBackgroundPicture_IsSelected;
                mSprite_Select.width = 200;
            }
            else
            {
                mSprite_Icon.spriteName = WndLevelReady.WeaponTypeIcons_Normal_1[mType];
                mSprite_Select.spriteName = ItemWeapon.ItemBackgroundPicture_NoSelected;
                mSprite_Select.width = 180;
            }
        }
    }

}
