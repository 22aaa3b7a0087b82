/*
 * Shows one weapon's details in a singleton window and drives buying, equipping, upgrading and
 * try-play for it. The weapon list opens this window and then calls InitWeaponInfo, which fills
 * the labels from a WeaponDataEntity, picks the button set from the weapon's lock state, and
 * spawns a rotatable 3D preview from an object pool. OnClicked dispatches button clicks by object
 * name. A purchase pays the cost, and its success callback unlocks the weapon, switches to the
 * unlocked buttons, equips it and shows the obtained item. The preview object and its pool stay in
 * fields so that hide, show, close and re-initialise can deactivate, reactivate or return it.
 * InitWeaponInfo must run after OnOpen, because OnOpen looks up every widget it writes to.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BeldeVia
{
    /// <summary>
    /// 武器信息界面.
    /// </summary>
    public class WndWeaponInfo :  WindowT
    {
        /// <summary>
        /// 单例.
        /// </summary>
        private static WndWeaponInfo mInstance;

        /// <summary>
        /// 普通品质文字.
        /// </summary>
        public static string[] QualityTexts = new string[] { Localization.Get("1080004"),  
		                                                                    Localization.Get("1080005"), 
		                                                                    Localization.Get("1080006"), 
		                                                                    Localization.Get("1080007"),
		                                                                    Localization.Get("1080008")
		};

        /// <summary>
        /// 品质颜色.
        /// </summary>
        public static Color[] QualityColors = new Color[] { new Color(0.51f, 0.51f, 0.51f),
				new Color (0.4f, 1f, 0.4f),
				new Color (0f, 1f, 0.95f),
				new Color (0.66f, 0.32f, 1f),
				new Color (1f, 0.66f, 0.32f)
	}; 

        /// <summary>
        /// 武器品质.
        /// </summary>
        public static string[] WeaponQuality = new string[] { 
			                                                                  "ui_weapon_role_quality_normal", 
			                                                                  "ui_weapon_role_quality_uncommon", 
			                                                                  "ui_weapon_role_quality_rare", 
			                                                                  "ui_weapon_role_quality_epic", 
			                                                                  "ui_weapon_role_quality_legendary"
		};

        /// <summary>
        /// 价格ICON.
        /// </summary>
        public static string[] PriceIcons = { string.Empty,
				string.Empty,
				"ui_common_jb",
				"ui_common_zs",
				"ui_common_ajb",
				"ui_common_jjb",
				string.Empty,
				string.Empty
	};

        /// <summary>
        /// 预制体名.
        /// </summary>
        public override string PrefabName
        {
            get
            {
                // Name of the prefab the base window loads for this window.
                return "WndWeaponInfo";
            }
        }

        /// <summary>
        /// 单例.
        /// </summary>
        public static WndWeaponInfo Instance
        {
            get
            {
                // The window is created lazily on first access, and the same object is also stored
                // in the inherited msInstance field so base-class code refers to it.
                if (mInstance == null)
                {
                    mInstance = new WndWeaponInfo();
                    mInstance.msInstance = mInstance;
                }
                return mInstance;
            }
        }

        /// <summary>
        /// 存在判断.
        /// </summary>
        public static bool Exist
        {
            get
            {
                // Reads mInstance directly rather than Instance, so checking existence never
                // creates the window; true only when the singleton exists and its WndObject is
                // non-null.
                return mInstance != null && mInstance.WndObject != null;
            }
        }


        /// <summary>
        /// 新手进入武器面板.
        /// </summary>
        public static void NewbieCourseInit()
        {
            // Reading Instance creates the window if needed before it is assigned to
            // WindowT.Instance.
            WindowT.Instance = Instance;
        }

        protected override void SetInstanceNull()
        {
            // Clearing the static makes the next Instance access build a fresh window; the base
            // cleanup runs afterwards.
            mInstance = null;

            base.SetInstanceNull();
        }

        #region 面板基础属性

        /// <summary>
        /// 装备实体.
        /// </summary>
        public WeaponDataEntity Entity
        {
            get
            {
                return mEntity;
            }
        }

        /// <summary>
        /// 武器实体.
        /// </summary>
        private WeaponDataEntity mEntity;

        /// <summary>
        /// 武器名称.
        /// </summary>
        private UILabel mLabelName;
        /// <summary>
        /// 武器攻击伤害.
        /// </summary>
        private UILabel mLabelAttack;
        /// <summary>
        /// 射击速度
        /// </summary>
        private UILabel mLabelShootSpeed;
        /// <summary>
        /// 品质
        /// </summary>
        private UILabel mLabelQuality;
        /// <summary>
        /// 带弹量
        /// </summary>
        private UILabel mLabelBullets;
        /// <summary>
        /// 武器说明.
        /// </summary>
        private UILabel mLabelDescription;

        /// <summary>
        /// 武器图标.
        /// </summary>
        private UISprite mSpriteIcon;
        /// <summary>
        /// 武器等级.
        /// </summary>
        private UILabel mLabelLv;
        /// <summary>
        /// 战力.
        /// </summary>
        private UILabel mLabelFightPoint;
        /// <summary>
        /// 装备按钮.
        /// </summary>
        private UIButton mButtonEquip;
        /// <summary>
        /// 装备标题.
        /// </summary>
        private UILabel mLabelEquip;
        /// <summary>
        /// 升级按钮.
        /// </summary>
        private UIButton mButtonUplv;
        /// <summary>
        /// 升级标题
        /// </summary>
        private UILabel mLabelUplv;

        /// <summary>
        /// 未解锁状态:购买按钮.
        /// </summary>
        private UIButton mButtonBuy;
        /// <summary>
        /// 未解锁状态:武器价格.
        /// </summary>
        private UILabel mLabelSpend;
        /// <summary>
        /// 未解锁状态:购买货币图标.
        /// </summary>
        private UISprite mSpriteSpend;

        /// <summary>
        /// 试用按钮.
        /// </summary>
        private UIButton mButtonTry;
        /// <summary>
        /// 解锁按钮.
        /// </summary>
        private UIButton mButtonUnLock;
        /// <summary>
        /// 解锁按钮文本.
        /// </summary>
        private UILabel mLabelUnLock;
        /// <summary>
        /// 解锁按钮背景.
        /// </summary>
        private UISprite mSpriteUnLock;

        /// <summary>
        /// 解锁按钮.
        /// </summary>
        private UIButton mButtonUnLockTry;

        /// <summary>
        /// 锁背景.
        /// </summary>
        private UISprite mSpriteLock;
        /// <summary>
        /// 解锁等级文本.
        /// </summary>
        private UILabel Label_UnLockLevel;
        /// <summary>
        /// 解锁价格文本.
        /// </summary>
        private UILabel Label_UnLockSpend;
        /// <summary>
        /// 解锁品质背景.
        /// </summary>
        private UISprite Sprite_UnLockIcon;

        /// <summary>
        /// 购买图纸未完成时的widget.
        /// </summary>
        private UIWidget mWidgetFragment;
        /// <summary>
        /// 当前回收得到的图纸数量.
        /// </summary>
        private UILabel mLabelCurFragment;
        /// <summary>
        /// 解锁需要的图纸总数.
        /// </summary>
        private UILabel mLabelMaxFragment;

		public void SetWeaponInformation(WeaponDataEntity weaponEntity, int unlock)
        {
        }

        private void SetLockInformation(bool isShow)
        {
        }

		private void SetButtonsState(int unlock)
        {
        }

        private void SetFragmentInfo(bool isShow)
        {
        }

        #endregion
        #region 武器升级
        private void OpenWndUpLv()
        {
        }
        #endregion

        #region 允许图纸解锁武器
        private void UnLockWeaponSucceed()
        {
        }
        #endregion

        #region 解锁武器
        private void UnLockWeapon()
        {
        }
        #endregion

        #region 其它

        /// <summary>
        /// 武器数据.
        /// </summary>
        public WeaponDataEntity WeaponData
        {
            get
            {
                return mWeaponData;
            }
        }

        /// <summary>
        /// 武器数据.
        /// </summary>
        private WeaponDataEntity mWeaponData;

        #endregion

        protected override bool OnOpen()
        {
            // Each lookup is by child name, so these strings must match the object names in the
            // prefab.
            mSprite_Quality = Sprite("Sprite_Quality");
            mLabel_Name = Label("Label_Name");
            mLabel_BrevityChapter = Label("Label_BrevityChapter");
            mLabel_Damage = Label("Label_Damage");
            mLabel_Distance = Label("Label_Distance");
            mLabel_Ammo = Label("Label_Ammo");
            mLabel_DOTDMG = Label("Label_DOTDMG");
            mLabel_FireRate = Label("Label_FireRate");
            mLabel_PeculiarityFirst = Label("Label_PeculiarityFirst");
            mLabel_PeculiaritySecond = Label("Label_PeculiaritySecond");
            mSprite_PriceIcon = Sprite("Sprite_PriceIcon");
            mLabel_Price = Label("Label_Price");
            // Keeps the UILocalize component rather than the label, so SetUnLockState can swap its
            // localization key with ReSetKey.
            mLabel_BuyLock = Label("Label_BuyLock").GetComponent<UILocalize>();
            mLabel_Buy = Label("Label_Buy");
            mLabel_Try = Label("Label_Try");
            mButton_Buy = UButton("Button_Buy");
            mButton_UpLV = UButton("Button_UpLV");
            mButton_Equip = UButton("Button_Equip");
            mButton_Try = UButton("Button_Try");
            mLabel_UpLV = Label("Label_UpLV");
            mLabel_Equip = Label("Label_Equip");
            mLabel_Des = Label("Label_Des");

            return true;
        }

        protected override bool OnClose()
        {
            // Returns the spawned preview model to its pool when the window closes, and drops the
            // reference so it is not reused.
            if (mPool != null)
            {
                mPool.Unspawn(mUObject);
                mUObject = null;
            }
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            // Dispatches on the clicked object's name, which must equal the button names looked up
            // in OnOpen.
            switch (go.name)
            {
                case "Button_Buy":
                    BuyWeapon();
                    break;
                case "Button_Equip":
                    // Equips first, then plays the equip effect on the equip button.
                    EquipWeapon();
                    Singleton<UEffectManager>.Instance.PlayEffect("effect_zhuangbei",
                        mButton_Equip.gameObject, true, true, null);
                    break;
                case "Button_UpLV":
                    UpLvWeapon();
                    break;
                case "Button_Try":
                    // Try-play stores this weapon's ResID globally, sets LevelID to 1000, replaces
                    // the drop data with an empty list, resets GameManager and switches the game
                    // state to EGST_TryPlay.
                    Data.Global.TryPlayWeaponID = mWeaponData.ResID;

                    Data.Global.LevelID = 1000;
                    List<ItemMapCell> list = new List<ItemMapCell>();
                    Singleton<DropItemManager>.Instance.DropData = list;
                    GameManager.Instance.Reset();
                    Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_TryPlay);

                    // WndWeaponList.OnClose also closes this window, so this single call tears
                    // down both windows.
                    Window<WndWeaponList>.Instance.Close();
                    break;
            }
        }


        UISprite mSprite_Quality;
        UILabel mLabel_Name;
        UILabel mLabel_BrevityChapter;
        UILabel mLabel_Damage;
        UILabel mLabel_Distance;
        UILabel mLabel_Ammo;
        UILabel mLabel_DOTDMG;
        UILabel mLabel_FireRate;
        UILabel mLabel_PeculiarityFirst;
        UILabel mLabel_PeculiaritySecond;
        UISprite mSprite_PriceIcon;
        UILabel mLabel_Price;
        UILocalize mLabel_BuyLock;

        UILabel mLabel_Buy;
        UILabel mLabel_Try;

        UIButton mButton_Buy;
        UIButton mButton_UpLV;
        UIButton mButton_Equip;
        UIButton mButton_Try;
        UILabel mLabel_UpLV;
        UILabel mLabel_Equip;
        UILabel mLabel_Des;

        public void InitWeaponInfo(WeaponDataEntity wde)
        {
            // Kept in mWeaponData because every button handler and purchase callback works on this
            // weapon.
            mWeaponData = wde;
            // QualityValue indexes the five-entry WeaponQuality array, so it must be 0 to 4.
            mSprite_Quality.spriteName = WeaponQuality[wde.QualityValue];
            mLabel_Name.text = Localization.Get(wde.Name);
            // At most two abilities are shown. Any count other than one or two, including more
            // than two, takes the else branch and hides both labels.
            if (wde.Ability.Count == 2)
            {
                // Both labels are reactivated here, since a previously shown weapon may have
                // hidden them.
                mLabel_PeculiarityFirst.gameObject.SetActive(true);
                mLabel_PeculiaritySecond.gameObject.SetActive(true);
                mLabel_PeculiarityFirst.text = Localization.Get(wde.Ability[0]);
                mLabel_PeculiaritySecond.text = Localization.Get(wde.Ability[1]);
            }
            else if (wde.Ability.Count == 1)
            {
                mLabel_PeculiarityFirst.gameObject.SetActive(true);
                mLabel_PeculiarityFirst.text = Localization.Get(wde.Ability[0]);
                mLabel_PeculiaritySecond.text = string.Empty;
                mLabel_PeculiaritySecond.gameObject.SetActive(false);
            }
            else
            {
                mLabel_PeculiarityFirst.text = string.Empty;
                mLabel_PeculiaritySecond.text = string.Empty;
                mLabel_PeculiarityFirst.gameObject.SetActive(false);
                mLabel_PeculiaritySecond.gameObject.SetActive(false);
            }
            mLabel_BrevityChapter.text = Localization.Get(wde.Hint);
            // Damage is the sum of base and elemental attack; for example 100 + 20 + 0 + 5 shows
            // "125".
            mLabel_Damage.text = (wde.CurrentAttackValue + wde.FireAttack + wde.IceAttack + wde.ThunderAttack).ToString();
            mLabel_Distance.text = wde.CurrentShootDistValue + "M";
            // A magazine of 0 shows a localized text; otherwise "bullets/max", for example 30 and
            // 5 give "30/5".
            mLabel_Ammo.text = wde.MagazineBullets == 0 ? Localization.Get("1080025") : wde.MagazineBullets + "/" + wde.CurrentMaxMagazineNumLvValue;
            // CurrentBuffValue is a key into the BUFF table, and that entry's Name is then
            // localized.
            mLabel_DOTDMG.text = Localization.Get(DataContainer<string,Deploy.BUFF>.Instance[wde.CurrentBuffValue].Name);
            mLabel_FireRate.text = Localization.Get(wde.ShootSpeed);
            mLabel_Des.text = Localization.Get(wde.Description);
            // WeaponLocks is parallel to the full Weapons list, so wde must be an element of that
            // list for its index to be valid.
            int index = Singleton<GameDataManager>.Instance.Weapons.IndexOf(wde);
            SetUnLockState(Singleton<GameDataManager>.Instance.WeaponLocks[index], wde);
            WeaponDataEntity weaponEntity = wde;
            // The equip button is enabled only when this ResID matches none of the five equipped
            // slots. Null speed, scope, snipe or near slots count as no match, while CurWeapon is
            // read without a null check and must be set.
            if (!string.Equals(weaponEntity.ResID, Singleton<GameDataManager>.Instance.CurWeapon.ResID) &&
                (Singleton<GameDataManager>.Instance.CurSpeedWeapon == null ||
                    !string.Equals(weaponEntity.ResID, Singleton<GameDataManager>.Instance.CurSpeedWeapon.ResID)) &&
                    (Singleton<GameDataManager>.Instance.CurScopeWeapon == null ||
                    !string.Equals(weaponEntity.ResID, Singleton<GameDataManager>.Instance.CurScopeWeapon.ResID)) &&
                    (Singleton<GameDataManager>.Instance.CurSnipeWeapon == null ||
                    !string.Equals(weaponEntity.ResID, Singleton<GameDataManager>.Instance.CurSnipeWeapon.ResID)) &&
                    (Singleton<GameDataManager>.Instance.CurNearWeapon == null ||
                    !string.Equals(weaponEntity.ResID, Singleton<GameDataManager>.Instance.CurNearWeapon.ResID)))
            {
                mLabel_Equip.text = Localization.Get("1080012");
                mButton_Equip.isEnabled = true;
            }
            else
            {
                // Already equipped: this is the same label key and disabled button that
                // EquipWeapon sets.
                mLabel_Equip.text = Localization.Get("1080011");
                mButton_Equip.isEnabled = false;
            }

            // The weapon's property record supplies the prefab name, and the preview pool is keyed
            // by that name plus "_Show".
            WeaponProperty wp = Singleton<PropertyManager>.Instance.GetWeaponProperty(wde.ResID);
            // The previous weapon's preview goes back to its pool before the pool is replaced, so
            // switching weapons does not leave the old model in the scene.
            if (mPool != null)
            {
                mPool.Unspawn(mUObject);
            }
            mPool = Singleton<ObjectPoolManager>.Instance.GetPool(wp.Prefab + "_Show", 0);
            mUObject = mPool.Spawn();
            // Position and scale come from the weapon data, while the rotation below is the same
            // fixed value for every weapon.
            mUObject.transform.position = new Vector3(wde.ShowPos.X, wde.ShowPos.Y, wde.ShowPos.Z);
            mUObject.transform.rotation = Quaternion.Euler(0.0004127995f, -25.1539f, -10.32596f);
            mUObject.transform.localScale = new Vector3(wde.ShowScale.X, wde.ShowScale.Y, wde.ShowScale.Z);
            UArcBall uab = mUObject.GetComponent<UArcBall>();
            // Pooled objects keep their added components, so the collider and UArcBall are added
            // only the first time a given instance is spawned.
            if (uab == null)
            {
                SphereCollider sc = mUObject.AddComponent<SphereCollider>();
                sc.radius = 2f;
                uab = mUObject.AddComponent<UArcBall>();
                // The arc ball is bound to WndWeapon's camera and the "Weapon" layer mask, with
                // rotation limited to the Y axis.
                uab.Bind(WndWeapon.Instance.SCamera, LayerMask.GetMask("Weapon"), UArcBall.ERotateType.ERT_Y, 0.5f, 0.9f);
            }
        }

        /// <summary>
        /// 解锁按钮状态
        /// </summary>
        private void SetUnLockState(int unlock, WeaponDataEntity wde)
        {
            // Value 0 shows upgrade and equip. Value 1 shows enabled buy and try buttons, with
            // price widgets chosen by acquisition type. Value 2 shows a disabled buy button with
            // the weapon's Condition text. Any other value leaves the buttons unchanged.
            switch (unlock)
            {
                case 0:         // 已解锁
                    mButton_Buy.gameObject.SetActive(false);
                    mButton_UpLV.gameObject.SetActive(true);
                    mButton_Equip.gameObject.SetActive(true);
                    mButton_Try.gameObject.SetActive(false);
                    break;
                case 1:         // 显示购买，不显示条件购买
                    mButton_Buy.gameObject.SetActive(true);
                    mButton_UpLV.gameObject.SetActive(false);
                    mButton_Equip.gameObject.SetActive(false);
                    mButton_Try.gameObject.SetActive(true);
                    mButton_Buy.isEnabled = true;
                    mButton_Try.isEnabled = true;
                    // Type 1 shows the price from UnLockSpend and the currency icon
                    // PriceIcons[UnLockType], so UnLockType must be 0 to 7.
                    switch (wde.GetType.Type)
                    {
                        case 1:
                            mLabel_Buy.gameObject.SetActive(true);
                            mLabel_Price.gameObject.SetActive(true);
                            mSprite_PriceIcon.gameObject.SetActive(true);
                            mLabel_BuyLock.gameObject.SetActive(false);
                            mLabel_Price.text = wde.UnLockSpend.ToString();
                            mSprite_PriceIcon.spriteName = PriceIcons[wde.UnLockType];
                            break;
                        case 2:
                            // Type 2 compares the VIP level with TargetId converted to int, so
                            // TargetId must be numeric. Below the target, the TxtId text replaces
                            // the price; otherwise the display is the same as type 1.
                            if (Singleton<GameDataManager>.Instance.CurVipLevel < System.Convert.ToInt32(wde.GetType.TargetId))
                            {
                                mLabel_Buy.gameObject.SetActive(false);
                                mLabel_Price.gameObject.SetActive(false);
                                mSprite_PriceIcon.gameObject.SetActive(false);
                                mLabel_BuyLock.gameObject.SetActive(true);
                                mLabel_BuyLock.ReSetKey(wde.GetType.TxtId);
                            }
                            else
                            {
                                mLabel_Buy.gameObject.SetActive(true);
                                mLabel_Price.gameObject.SetActive(true);
                                mSprite_PriceIcon.gameObject.SetActive(true);
                                mLabel_BuyLock.gameObject.SetActive(false);
                                mLabel_Price.text = wde.UnLockSpend.ToString();
                                mSprite_PriceIcon.spriteName = PriceIcons[wde.UnLockType];
                            }
                            break;
                        case 3:
                        case 4:
                        case 5:
                            // Types 3 to 5 always show the TxtId text. Other types leave the price
                            // widgets as a previous weapon set them.
                            mLabel_Buy.gameObject.SetActive(false);
                            mLabel_Price.gameObject.SetActive(false);
                            mSprite_PriceIcon.gameObject.SetActive(false);
                            mLabel_BuyLock.gameObject.SetActive(true);
                            mLabel_BuyLock.ReSetKey(wde.GetType.TxtId);
                            break;
                    }
                    break;
                case 2:         // 显示购买，显示条件购买
                    mButton_Buy.gameObject.SetActive(true);
                    mButton_UpLV.gameObject.SetActive(false);
                    mButton_Equip.gameObject.SetActive(false);
                    mButton_Try.gameObject.SetActive(true);
                    mButton_Try.isEnabled = true;
                    mButton_Buy.isEnabled = false;
                    mLabel_Buy.gameObject.SetActive(false);
                    mLabel_Price.gameObject.SetActive(false);
                    mSprite_PriceIcon.gameObject.SetActive(false);
                    mLabel_BuyLock.gameObject.SetActive(true);
                    mLabel_BuyLock.ReSetKey(wde.Condition);
                    break;
            }
        }

        protected override bool OnHide()
        {
            // Hides the preview model together with the window; OnShow reactivates it, so models
            // hidden by UpLvWeapon come back when the window is shown.
            if (mUObject != null)
            {
                mUObject.SetActive(false);
            }
            return true;
        }

        protected override bool OnShow()
        {
            if (mUObject != null)
            {
                mUObject.SetActive(true);
            }
            return true;
        }

        private void NormalBuyWeapon()
        {
            // Forwards directly to the payment step for purchases that need no extra check.
            RequestBuyWeaponSucceed();
        }

        private void RequestBuyWeaponSucceed()
        {
            // UnLockType picks the currency: 2 gold, 3 diamond, 4 achievement coin, 5 PVP coin.
            // Each charges UnLockSpend and calls BuyWeaponSucceed on success; any other type
            // charges nothing, so the weapon stays locked.
            switch (mWeaponData.UnLockType)
            {
                case 2:
                    {
                        Singleton<GameDataManager>.Instance.CostGold(mWeaponData.UnLockSpend,
                            BuyWeaponSucceed, null, null);
                        break;
                    }
                case 3:
                    {
                        // The diamond path also receives BuyWeapon as a third callback.
                        Singleton<GameDataManager>.Instance.CostDiamond(mWeaponData.UnLockSpend,
                            BuyWeaponSucceed, BuyWeapon);
                        break;
                    }
                case 4:
                    {
                        Singleton<GameDataManager>.Instance.CostAchievementCoin(mWeaponData.UnLockSpend,
                            BuyWeaponSucceed);
                        break;
                    }
                case 5:
                    {
                        Singleton<GameDataManager>.Instance.CostPvpCoin(mWeaponData.UnLockSpend,
                            BuyWeaponSucceed);
                        break;
                    }
                default:
                    break;
            }
        }

        private void BuyWeapon()
        {
            // Type 1 pays at once. Type 2 opens the VIP panel when the VIP level is below
            // TargetId, otherwise it pays. Type 3 opens the discount bag whose id is TargetId
            // parsed as uint, and type 4 opens WndSign. Type 5 and others do nothing.
            switch (mWeaponData.GetType.Type)
            {
                case 1:
                    NormalBuyWeapon();
                    break;
                case 2:
                    // Same VIP comparison as SetUnLockState, so the click matches what the buy
                    // button displays.
                    if (Singleton<GameDataManager>.Instance.CurVipLevel <
                        System.Convert.ToInt32(mWeaponData.GetType.TargetId))
                    {
                        WndMenu.Instance.ClickPlayerVip();
                    }
                    else
                    {
                        NormalBuyWeapon();
                    }
                    break;
                case 3:
                    BaseWndDiscountBag<WndDiscountBag_NormalItems>.ShowDiscountBagById(uint.Parse(mWeaponData.GetType.TargetId));
                    break;
                case 4:
                    Window<WndSign>.Instance.Open(true);
                    break;
                case 5:
                    break;
                default:
                    break;
            }
        }

        private void BuyWeaponSucceed()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_Pay", 3);
            // A purchase statistic is reported for every unlock type except 2 and 4, the gold and
            // achievement-coin paths.
            if (mWeaponData.UnLockType != 2u &&
                mWeaponData.UnLockType != 4u)
            {
                DataStatisticOperator.OnPurchase("buy_" + mWeaponData.Name, 1, (int)mWeaponData.UnLockSpend);
            }
            // Unlocks in game data with the HideAdd id and count. It then switches the buttons to
            // the unlocked set before EquipWeapon updates the now-visible equip button, marks the
            // list row unlocked, and shows the obtained item.
            Singleton<GameDataManager>.Instance.UnLockWeapon(mWeaponData.ResID, 0, mWeaponData.HideAdd.ID,(int)mWeaponData.HideAdd.Number);
            SetUnLockState(0, mWeaponData);
            Window<WndWeaponList>.Instance.CurSelectedItem.SetWeaponItemLock(0);
            EquipWeapon();
            ShowGetGoodsByWeaponData();
        }
        private void EquipWeapon()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Player_SwitchWeapon", 3);
            // Updates the game data, then marks the button as equipped and disabled, as
            // InitWeaponInfo does for an equipped weapon.
            Singleton<GameDataManager>.Instance.EquipWeapon(mWeaponData);
            mLabel_Equip.text = Localization.Get("1080011");
            mButton_Equip.isEnabled = false;
            // Relies on WndWeaponList having a selected row; that row shows the equipped state.
            Window<WndWeaponList>.Instance.CurSelectedItem.WeaponItemEquiped();
        }

        private void UpLvWeapon()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            // Hides instead of closing, so the preview model and the list rows survive for the
            // return trip. The upgrade window is opened before it is initialised with the weapon.
            Hide();
            Window<WndWeaponList>.Instance.Hide();
            WndWeaponUpLv.Instance.Open(true);
            WndWeaponUpLv.Instance.InitWeaponUpLvInfo(mWeaponData);
        }

        /// <summary>
        /// Pool of the current preview model; replaced whenever InitWeaponInfo shows another
        /// weapon.
        /// </summary>
        private ObjectPool mPool;
        /// <summary>
        /// Spawned preview model; OnHide, OnShow and OnClose act on it.
        /// </summary>
        private GameObject mUObject;

        private void ShowGetGoodsByWeaponData()
        {
            string itemResID = string.Empty;
            // Finds the ITEM_MAP key whose TypeValue is 0 and whose BagItemResID equals this
            // weapon's ResID; the first match wins.
            foreach (var m in DataContainer<string, Deploy.ITEM_MAP>.Instance.Items)
            {
                if (m.Value.TypeValue.Equals(0u))
                {
                    if (m.Value.BagItemResID.Equals(mWeaponData.ResID))
                    {
                        itemResID = m.Key;
                        break;
                    }
                }
            }
            // Shows that item with a count of 1 in the get-goods window.
            Window<WndGetGoods>.Instance.Push(new List<string> { itemResID }, new List<int> { 1 });
        }
    }
}
