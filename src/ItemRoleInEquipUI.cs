/*
 * A role entry in the equipment screen's role list. SetItemRoleData binds a role entity and builds
 * the selected and unselected portrait sprite names from its resource id. It also sets the
 * selection, the equipped marker and the growth progress. WndEquipment holds the current item:
 * selecting a new entry deselects the previous one, records the role id and lets the window
 * refresh for the new role. SetItemRoleData must run before any click, since selection and
 * progress read the entity.
 */
using System;
using UnityEngine;

namespace BeldeVia
{
    public class ItemRoleInEquipUI : WindowItem
    {
        public override string PrefabName { get { return "Item_RoleInEquipUI"; } }

        private RoleDataEntity mEntity;
        private int mUnLockState;

        private UILabel mLabelName;
        private UISprite mSprite_CurUsing;
        private UISprite mSprite_CurProgress;
        private UISprite mSprite_Role;

        private string mNoSelectedIcon;
        private string mIsSelectedIcon;

        public ItemRoleInEquipUI(WindowBase owner, GameObject parent, string rename)
            : base(owner, parent, rename)
        {
            mLabelName = Label("Label_RoleName");
            mSprite_CurUsing = Sprite("Sprite_CurUsing");
            mSprite_CurProgress = Sprite("Sprite_CurProgress");
            mSprite_Role = Button("Button_SelectRole").gameObject.GetComponent<UISprite>();
        }

        public RoleDataEntity Entity
        {
            get
            {
                return mEntity;
            }
        }

        public int UnLockState
        {
            get
            {
                return mUnLockState;
            }

            set
            {
                mUnLockState = value;
            }
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_SelectRole":
                    Singleton<AudioManager>.Instance.Play("Audio_Player_SwitchRole", (int)AudioMixerType.Role);
                    SelectRoleItem();
                    break;
            }
        }

        /// <summary>
        /// WndEquipment must already hold a current item, because the previous item is deselected
        /// without a null check.
        /// </summary>
        public void SelectRoleItem()
        {
            if (WndEquipment.Instance.CurSelItem == this)
            {
                return;
            }
            else
            {
                WndEquipment.Instance.CurSelItem.SetSelectState(false);
            }
            WndEquipment.Instance.CurSelItem = this;
            WndEquipment.Instance.CurSelectedRoleID = mEntity.ID;
            WndEquipment.Instance.OnChangeRole();
            SetSelectState(true);
        }
        
        public void SetItemRoleData(int unlock, bool isSelect, bool isEquip, RoleDataEntity entity)
        {
            mEntity = entity;
            mLabelName.text = Localization.Get(mEntity.Name);
            // Portrait names follow ui_weapon_role_rb_{ResID}_1 for unselected and _2 for
            // selected, e.g. ResID 3 gives ui_weapon_role_rb_3_1.
            mNoSelectedIcon = "ui_weapon_role_rb_" + entity.ResID + "_1";
            mIsSelectedIcon = "ui_weapon_role_rb_" + entity.ResID + "_2";
            SetSelectState(isSelect);
            SetEquipState(isEquip);
            SetProgress();

        }

        public void SetUnLockState(int unlock)
        {
        }

        public void SetProgress()
        {
            // Role and skill levels both start at 1, so 2 is subtracted from each side. With
            // levels 3 and 2 and maxima 10 and 6, the fill is (3+2-2)/(10+6-2) = 3/14, about 0.21.
            mSprite_CurProgress.fillAmount = (mEntity.CurrentRoleLevel + mEntity.CurrentSkillLevel - 2f) / (mEntity.MaxLevelList[0] + mEntity.MaxLevelList[1] - 2f);
        }

        public void SetEquipState(bool equip)
        {
            mSprite_CurUsing.gameObject.SetActive(equip);
            
        }

        public void SetSelectState(bool select)
        {
            if (select)
            {
                mSprite_Role.spriteName = mIsSelectedIcon;
                mLabelName.color = new UnityEngine.Color(1, 1, 1);
            }
            else
            {
                mSprite_Role.spriteName = mNoSelectedIcon;
                mLabelName.color = new Color(0.47f, 0.83f, 0.94f);
            }
            // Resizes the widget to the native size of the sprite just assigned.
            mSprite_Role.MakePixelPerfect();
        }

        public void RoleLvUpSucceed(RoleDataEntity entity)
        {
        }

        public void UpdateArrow()
        {

        }

        protected override void OnDestroy()
        {
            UnityEngine.Object.DestroyImmediate(mWndObject);
            base.OnDestroy();
        }
    }
}
