/*
 * Shows one role's details in a lazily created singleton window and handles buying, equipping and
 * the jump to the level-up window. OnOpen looks up the widgets once by name, and InitRoleInfo
 * needs them before it can fill them from a RoleDataEntity. InitRoleInfo also keeps that entity in
 * mRoleData, which OnShow replays and every button handler reads, so it must run before any click.
 * The role's lock state from GameDataManager.RoleLocks decides which buttons and which price or
 * condition labels are shown. A purchase runs BuyRole, then CostRole, then a GameDataManager cost
 * call whose success callback, BuyRoleSucceed, unlocks and equips the role and announces it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    // Detail of the role selected in WndRole: stats, skill, unlock / equip / level up
    public class WndRoleInfo : WindowT
    {
        /// <summary>
        /// Created on first access to Instance; SetInstanceNull clears it, so the next access
        /// builds a fresh window object.
        /// </summary>
        private static WndRoleInfo mInstance;
        public static WndRoleInfo Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new WndRoleInfo();
                    mInstance.msInstance = mInstance;
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Unlike Instance, this never creates the window, and it is true only while the instance
        /// and its WndObject both exist.
        /// </summary>
        public static bool Exist { get { return mInstance != null && mInstance.WndObject != null; } }

        protected override void SetInstanceNull()
        {
            mInstance = null;
            base.SetInstanceNull();
        }

        /// <summary>
        /// Indexed by RoleDataEntity.QualityValue, which must be 0 to 4; for example, 2 selects the
        /// rare sprite name.
        /// </summary>
        public static string[] RoleQuality = new string[] {
            "ui_weapon_role_quality_normal",
            "ui_weapon_role_quality_uncommon",
            "ui_weapon_role_quality_rare",
            "ui_weapon_role_quality_epic",
            "ui_weapon_role_quality_legendary"
        };

        public override string PrefabName { get { return "WndRoleInfo"; } }

        private RoleDataEntity mRoleData;
        private UISprite mSprite_Quality;
        private UILabel mLabel_Name;
        private UILabel mLabel_RoleDescribe;
        private UILabel mLabel_Level;
        private UILabel mLabel_Hp;
        private UILabel mLabel_SkillLv;
        private UISprite mSprite_SkillIcon;
        private UILabel mLabel_SkillDescribe;
        /// <summary>
        /// Three fixed slots, found as Label_Peculiarity#0 to #2, so at most three abilities can be
        /// shown.
        /// </summary>
        private UILabel[] mLabel_Peculiarity = new UILabel[3];
        private UIButton mButton_Buy;
        private UIButton mButton_Equip;
        private UIButton mButton_UpLv;
        private UILabel mLabel_Price;
        private UISprite mSprite_PriceIcon;
        private UILabel mLabel_Condition;
        private UILabel mLabel_Equip;

        public UILabel Label_Hp { get { return mLabel_Hp; } }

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
            for (int i = 0; i < mLabel_Peculiarity.Length; i++)
            {
                mLabel_Peculiarity[i] = Label("Label_Peculiarity#" + i);
            }
            mButton_Buy = UButton("Button_Buy");
            mButton_Equip = UButton("Button_Equip");
            mButton_UpLv = UButton("Button_UpLv");
            mLabel_Price = Label("Label_Price");
            mSprite_PriceIcon = Sprite("Sprite_PriceIcon");
            mLabel_Condition = Label("Label_Condition");
            mLabel_Equip = Label("Label_Equip");
            return true;
        }

        protected override bool OnShow()
        {
            // On a show before any InitRoleInfo call, the widgets keep their prefab contents.
            if (mRoleData != null)
            {
                InitRoleInfo(mRoleData);
            }
            return true;
        }

        public void InitRoleInfo(RoleDataEntity rde)
        {
            mRoleData = rde;
            mSprite_Quality.spriteName = RoleQuality[rde.QualityValue];
            mLabel_Name.text = Localization.Get(rde.Name);
            mLabel_RoleDescribe.text = Localization.Get(rde.Description);
            mLabel_Level.text = rde.CurrentRoleLevel.ToString();
            mLabel_Hp.text = rde.MaxHp.ToString();
            mLabel_SkillLv.text = rde.CurrentSkillLevel.ToString();
            mSprite_SkillIcon.spriteName = rde.SkillIcon;
            // Every "$" in the localized skill text is replaced with the damage value in an NGUI
            // colour tag; for example, damage 120 becomes "[FFC62EFF]120[-]".
            mLabel_SkillDescribe.text = Localization.Get(rde.SkillDes).Replace("$", string.Format("[FFC62EFF]{0}[-]", rde.CurrentSkillDamageValue));
            List<string> abilitys = rde.Ability;
            for (int i = 0; i < mLabel_Peculiarity.Length; i++)
            {
                // With two abilities, slots 0 and 1 are filled and slot 2 is emptied and hidden;
                // abilities past the third are dropped.
                mLabel_Peculiarity[i].text = abilitys.Count > i ? Localization.Get(abilitys[i]) : string.Empty;
                mLabel_Peculiarity[i].gameObject.SetActive(abilitys.Count > i);
            }
            GameDataManager gdm = Singleton<GameDataManager>.Instance;
            // RoleLocks is read in parallel with Roles, so rde must be an element of gdm.Roles for
            // its index to be valid.
            SetUnLockState(gdm.RoleLocks[gdm.Roles.IndexOf(rde)]);
            // The equipped check compares ResID, not the object, and an equipped role gets a
            // disabled Equip button.
            bool equiped = gdm.CurRole != null && gdm.CurRole.ResID == rde.ResID;
            mLabel_Equip.text = Localization.Get(equiped ? "1080011" : "1080012");
            mButton_Equip.isEnabled = !equiped;
        }

        // 0 unlocked, 1 can be bought, 2 needs a condition first
        private void SetUnLockState(int unlock)
        {
            // State 0 shows Equip and level-up and hides Buy; states 1 and 2 show Buy instead.
            mButton_Buy.gameObject.SetActive(unlock != 0);
            mButton_Equip.gameObject.SetActive(unlock == 0);
            mButton_UpLv.gameObject.SetActive(unlock == 0);
            // The price is shown only for state 1 with get type 1, or get type 2 once the VIP
            // level reaches TargetId. For example, TargetId "3" at VIP 2 gives no price, so the
            // condition label shows GetType.TxtId.
            bool price = unlock == 1 && (mRoleData.GetType.Type == 1 || (mRoleData.GetType.Type == 2
                && Singleton<GameDataManager>.Instance.CurVipLevel >= System.Convert.ToInt32(mRoleData.GetType.TargetId)));
            // In state 2 the Buy button stays visible but disabled, and the Condition text
            // explains why.
            mButton_Buy.isEnabled = unlock == 1;
            mLabel_Price.gameObject.SetActive(price);
            mSprite_PriceIcon.gameObject.SetActive(price);
            mLabel_Condition.gameObject.SetActive(unlock != 0 && !price);
            if (price)
            {
                mLabel_Price.text = mRoleData.UnLockSpend.ToString();
                // UnLockType picks both the price icon here and the currency in CostRole.
                mSprite_PriceIcon.spriteName = WndWeaponInfo.PriceIcons[mRoleData.UnLockType];
            }
            else if (unlock != 0)
            {
                mLabel_Condition.text = Localization.Get(unlock == 2 ? mRoleData.Condition : mRoleData.GetType.TxtId);
            }
        }

        protected override void OnClicked(GameObject go)
        {
            // Dispatch relies on the clicked object's name matching the prefab's button names.
            switch (go.name)
            {
                case "Button_Buy":
                    BuyRole();
                    break;
                case "Button_Equip":
                    EquipRole();
                    break;
                case "Button_UpLv":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    // This window and the role list are hidden before the level-up window opens,
                    // and the role is passed only after Open has run.
                    Hide();
                    Window<WndRole>.Instance.Hide();
                    WndRoleUpLv.Instance.Open(true);
                    WndRoleUpLv.Instance.InitRoleUpLvInfo(mRoleData);
                    break;
            }
        }

        private void BuyRole()
        {
            // Types 1 and 2 (once the VIP level is met) pay through CostRole. Type 3 opens a
            // discount bag whose id comes from uint.Parse of TargetId, and type 4 opens the
            // sign-in window. Any other type does nothing.
            switch (mRoleData.GetType.Type)
            {
                case 1:
                    CostRole();
                    break;
                case 2:
                    if (Singleton<GameDataManager>.Instance.CurVipLevel < System.Convert.ToInt32(mRoleData.GetType.TargetId))
                    {
                        WndMenu.Instance.ClickPlayerVip();
                    }
                    else
                    {
                        CostRole();
                    }
                    break;
                case 3:
                    BaseWndDiscountBag<WndDiscountBag_NormalItems>.ShowDiscountBagById(uint.Parse(mRoleData.GetType.TargetId));
                    break;
                case 4:
                    Window<WndSign>.Instance.Open(true);
                    break;
            }
        }

        private void CostRole()
        {
            GameDataManager gdm = Singleton<GameDataManager>.Instance;
            // UnLockType values 2 to 5 pick gold, diamonds, achievement coins or PvP coins; any
            // other value charges nothing, and BuyRoleSucceed never runs.
            switch (mRoleData.UnLockType)
            {
                case 2:
                    gdm.CostGold(mRoleData.UnLockSpend, BuyRoleSucceed, null, null);
                    break;
                case 3:
                    gdm.CostDiamond(mRoleData.UnLockSpend, BuyRoleSucceed, BuyRole);
                    break;
                case 4:
                    gdm.CostAchievementCoin(mRoleData.UnLockSpend, BuyRoleSucceed);
                    break;
                case 5:
                    gdm.CostPvpCoin(mRoleData.UnLockSpend, BuyRoleSucceed);
                    break;
            }
        }

        private void BuyRoleSucceed()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_Pay", 3);
            // The order matters: the role is unlocked in the game data, then the list item and
            // this window switch to the unlocked layout, and only then is the role equipped.
            Singleton<GameDataManager>.Instance.UnLockRole(mRoleData.ResID, 0, mRoleData.HideAdd.ID, (int)mRoleData.HideAdd.Number);
            Window<WndRole>.Instance.CurSelectedItem.SetRoleItemLock(0);
            SetUnLockState(0);
            EquipRole();
            // Only the first hero-type item whose BagItemResID matches the role is pushed to the
            // reward popup, with a count of 1; if none match, no popup appears.
            foreach (var m in DataContainer<string, Deploy.ITEM_MAP>.Instance.Items)
            {
                if ((int)m.Value.TypeValue == (int)ITEM_TYPE.ITEM_TYPE_HERO && m.Value.BagItemResID == mRoleData.ResID)
                {
                    Window<WndGetGoods>.Instance.Push(new List<string> { m.Key }, new List<int> { 1 });
                    break;
                }
            }
        }

        private void EquipRole()
        {
            // The label, button and list item are updated directly rather than by rerunning
            // InitRoleInfo.
            Singleton<AudioManager>.Instance.Play("Audio_Player_SwitchWeapon", 3);
            Singleton<GameDataManager>.Instance.EquipRole(mRoleData);
            mLabel_Equip.text = Localization.Get("1080011");
            mButton_Equip.isEnabled = false;
            Window<WndRole>.Instance.CurSelectedItem.RoleItemEquiped();
        }
    }
}
