/*
 * Runs the weapon-loadout screen as a lazily created singleton window. OnOpen looks up child
 * widgets by name and fills the unlock-condition labels. OnShow uses those cached fields and must
 * run after OnOpen. It locks or unlocks four weapon-category slots by level progress, shows each
 * slot's current weapon icon or a shadow icon, refreshes the new-unlock dots, and picks a random
 * featured weapon. The SpecialWeapon dictionary keeps its flags across shows, so the featured slot
 * works through every eligible weapon before repeating one. OnClicked hides this window and either
 * returns to the main window or opens WndWeaponList filtered to the chosen weapon type.
 */
namespace BeldeVia
{
    using Deploy;

    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class WndWeapon : WindowT
    {
        /// <summary>
        /// Placeholder sprite names that OnShow puts on an unlocked slot when GameDataManager has
        /// no current weapon of that category.
        /// </summary>
        public static string RemoteWeaponShadowIcon = "ui_lb_1";
        public static string SpeedWeaponShadowIcon = "ui_lb_2";
        public static string ScopeWeaponShadowIcon = "ui_lb_3";
        public static string NearWeaponShadowIcon = "ui_lb_4";

        public override string PrefabName { get { return "WndWeapons"; } }

        private static WndWeapon mInstance;
        /// <summary>
        /// Builds the window on first access and also stores it in the inherited msInstance field,
        /// so base-class code sees the same object.
        /// </summary>
        public static WndWeapon Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new WndWeapon();
                    mInstance.msInstance = mInstance;
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Unlike Instance, this never creates the window; it is true only once the singleton
        /// exists and its WndObject has been set.
        /// </summary>
        public static bool Exist
        {
            get
            { return (mInstance != null) && (mInstance.WndObject != null); }
        }

        /// <summary>
        /// Points the shared WindowT.Instance at this window, creating the window first if it does
        /// not exist yet.
        /// </summary>
        public static void NewbieCourseInit()
        {
            WindowT.Instance = WndWeapon.Instance;
        }

        /// <summary>
        /// Clears the static reference before the base cleanup, so the next Instance access builds
        /// a fresh window rather than returning a torn-down one.
        /// </summary>
        protected override void SetInstanceNull()
        {
            mInstance = null;
            base.SetInstanceNull();
        }

        #region 成员

        // bag相关ui对象
        private UIScrollView mScrollViewWepaon;
        private UIGrid mGridWeapon;
        private List<ItemWeapon> mWeaponItems = new List<ItemWeapon>();

        private ItemWeapon mCurSelItem = null;
        public ItemWeapon CurSelItem
        {
            get { return mCurSelItem; }
            set { mCurSelItem = value; }
        }

        private ItemWeapon mCurEquipItem = null;
        public ItemWeapon CurEquipItem
        {
            get { return mCurEquipItem; }
            set { mCurEquipItem = value; }
        }

        private UIWidget mWidgetPrompt;
        private UILabel mLabelPrompt;
        private TweenScale mPromptScaleTween;
        private TweenAlpha mPromptAlphaTween;
        public TweenAlpha PromptAlphaTween { get { return mPromptAlphaTween; } }
        public TweenScale PromptScaleTween { get { return mPromptScaleTween; } }
        public UIScrollView ScrollViewWepaon { get { return mScrollViewWepaon; } }


        private UEffect mSelectEffect;
        public UEffect SelectEffect
        {
            get { return mSelectEffect; }
            set { mSelectEffect = value; }
        }

        private GameObject mViewCamera;
        public GameObject ViewCamera
        {
            get { return mViewCamera; }
        }
        //新试用
        private UISprite mSprite_RemoteWeapon;
        private UISprite mSprite_SpeedWeapon;
        private UISprite mSprite_ScopeWeapon;
        private UISprite mSprite_NearWeapon;
        private UISprite mSprite_AdvertisemntWeapon;

        private BoxCollider mButton_SpeedWeapon;
        private BoxCollider mButton_ScopeWeapon;
        private BoxCollider mButton_RemoteWeapon;
        private BoxCollider mButton_NearWeapon;

        private UISprite mSprite_LockSpeedWeapon;
        private UISprite mSprite_LockScopeWeapon;
        private UISprite mSprite_LockRemoteWeapon;
        private UISprite mSprite_LockNearWeapon;
        private UISprite mSprite_AdsWeaponType;

        private UILabel mLabel_AdsWeaponType;
        private UILabel mLabel_AdsWeaponName;

        private UISprite mSpriteSpeedWeaponPoint;//速度武器的小绿点
        private UISprite mSpriteScopeWeaponPoint;//跟踪武器的小绿点
        private UISprite mSpriteRemoteWeaponPoint;//狙击武器的小绿点
        private UISprite mSpriteNearWeaponPoint;//近战武器的小绿点

        private UILabel mLabelSpeedUnlockCondition;//速度武器解锁关卡的lab
        private UILabel mLabelScopeUnlockCondition;//跟踪武器解锁关卡的lab
        private UILabel mLabelRemoteUnlockCondition;//狙击武器解锁关卡的lab
        private UILabel mLabelNearUnlockCondition;//近战武器解锁关卡的lab

        //商品武器
        private string CurSpecailWeaponID = "WQ19001";
        /// <summary>
        /// The featured weapon. OnOpen builds it from the default ID, and OnShow replaces it only
        /// when it finds a candidate. Button_Advertisement reads its Type and passes it to
        /// WndWeaponList, so it must be non-null before that click.
        /// </summary>
        private WeaponDataEntity curSpecailWeapon;
        //所有的特殊武器
        private Dictionary<string, bool> SpecialWeapon = new Dictionary<string, bool>();

        /// <summary>
        /// Set by OnClicked just before WndWeaponList opens and exposed through
        /// CurSelectWeaponType, so it holds the category of the most recent slot the player picked.
        /// </summary>
        private WeaponType mCurSelectWeaponType;
        public WeaponType CurSelectWeaponType
        {
            get { return mCurSelectWeaponType; }
            set { mCurSelectWeaponType = value; }
        }

        private Camera mSCamera;
        public Camera SCamera
        {
            get { return mSCamera; }
            set { mSCamera = value; }
        }

        #endregion 成员

        #region 重写
        /// <summary>
        /// Every widget field is found by its child object's name here. A renamed prefab child
        /// leaves the matching field null, and OnShow would then fail when it dereferences it.
        /// </summary>
        protected override bool OnOpen()
        {
            SCamera = Camera.main;

            InitSpecialWeapon();

            //缓存
            mLabelSpeedUnlockCondition = Label("Label_SpeedUnlockCondition");
            mLabelScopeUnlockCondition = Label("Label_ScopeUnlockCondition");
            mLabelRemoteUnlockCondition = Label("Label_RemoteUnlockCondition");
            mLabelNearUnlockCondition = Label("Label_NearUnlockCondition");

            //文字显示
            string labelUnlockConditionTextKey = Localization.Get("1250004");
            // One shared format string from key 1250004 is filled with two arguments per slot:
            // speed gets (1,1), scope (1,2), remote (2,1) and near (2,3).
            mLabelSpeedUnlockCondition.text = string.Format(labelUnlockConditionTextKey, 1, 1);
            mLabelScopeUnlockCondition.text = string.Format(labelUnlockConditionTextKey, 1, 2);
            mLabelRemoteUnlockCondition.text = string.Format(labelUnlockConditionTextKey, 2, 1);
            mLabelNearUnlockCondition.text = string.Format(labelUnlockConditionTextKey, 2, 3);

            //小绿点
            mSpriteSpeedWeaponPoint = Sprite("Sprite_SpeedWeaponPoint");
            mSpriteScopeWeaponPoint = Sprite("Sprite_ScopeWeaponPoint");
            mSpriteRemoteWeaponPoint = Sprite("Sprite_RemoteWeaponPoint");
            mSpriteNearWeaponPoint = Sprite("Sprite_NearWeaponPoint");


            //新试用
            curSpecailWeapon = new WeaponDataEntity(CurSpecailWeaponID);
            mSprite_RemoteWeapon = Sprite("Sprite_RemoteWeapon");
            mSprite_SpeedWeapon = Sprite("Sprite_SpeedWeapon");
            mSprite_ScopeWeapon = Sprite("Sprite_ScopeWeapon");
            mSprite_NearWeapon = Sprite("Sprite_NearWeapon");
            // Target for the featured weapon's artwork, which OnShow sets from the chosen weapon
            // ID.
            mSprite_AdvertisemntWeapon = Sprite("Sprite_AdvertisementWeapon");

            mButton_SpeedWeapon = Button("Button_SpeedWeapon");
            mButton_ScopeWeapon = Button("Button_ScopeWeapon");
            mButton_RemoteWeapon = Button("Button_RemoteWeapon");
            mButton_NearWeapon = Button("Button_NearWeapon");

            mSprite_LockSpeedWeapon = Sprite("Sprite_LockSpeedWeapon");
            mSprite_LockScopeWeapon = Sprite("Sprite_LockScopeWeapon");
            mSprite_LockRemoteWeapon = Sprite("Sprite_LockRemoteWeapon");
            mSprite_LockNearWeapon = Sprite("Sprite_LockNearWeapon");
            mLabel_AdsWeaponName = Label("Label_AdsWeaponName");
            mSprite_AdsWeaponType = Sprite("Sprite_AdsWeaponType");
            mLabel_AdsWeaponType = Label("Label_AdsWeaponType");

            return true;
        }

        // 初始化
        private void InitSpecialWeapon()
        {
            // Rebuilds the featured-weapon flags with every weapon set to false, one entry per ID
            // in GameDataManager.Weapons. Dictionary.Add throws if two weapons share an ID, so IDs
            // in that list must be unique.
            SpecialWeapon.Clear();
            foreach (var item in GameDataManager.Instance.Weapons)
            {
                SpecialWeapon.Add(item.ID, false);
            }
        }

        protected override bool OnShow()
        {
            ShowPoint();
            // Each slot unlocks once WaitPassLevelIDIndex reaches its threshold: speed at 1, scope
            // at 2, remote at 6 and near at 8. For example, at index 3 speed and scope are open
            // while remote and near show their lock sprites. Disabling the BoxCollider keeps a
            // locked slot from receiving clicks.
            if (GameDataManager.Instance.WaitPassLevelIDIndex < 1)
            {
                mButton_SpeedWeapon.enabled = false;//禁用速度
                mSprite_LockSpeedWeapon.gameObject.SetActive(true);
                mSprite_SpeedWeapon.gameObject.SetActive(false);
            }
            else {
                mButton_SpeedWeapon.enabled = true;//启用速度
                mSprite_LockSpeedWeapon.gameObject.SetActive(false);
                mSprite_SpeedWeapon.gameObject.SetActive(true);
                if (GameDataManager.Instance.CurSpeedWeapon == null)
                {
                    // No weapon is equipped in this category yet, so the slot shows the speed
                    // shadow icon instead of a bag icon.
                    mSprite_SpeedWeapon.spriteName = SpeedWeaponShadowIcon;
                }
                else
                {
                    mSprite_SpeedWeapon.spriteName = GameDataManager.Instance.CurSpeedWeapon.BagIcon;
                }
                // Resizes the widget to the new sprite's native size, because bag icons and shadow
                // icons can differ in dimensions.
                mSprite_SpeedWeapon.MakePixelPerfect();
            }
            if (GameDataManager.Instance.WaitPassLevelIDIndex < 2)
            {
                mButton_ScopeWeapon.enabled = false;//禁用跟踪
                mSprite_LockScopeWeapon.gameObject.SetActive(true);
                mSprite_ScopeWeapon.gameObject.SetActive(false);
            }
            else
            {
                mButton_ScopeWeapon.enabled = true;//启用跟踪
                mSprite_LockScopeWeapon.gameObject.SetActive(false);
                mSprite_ScopeWeapon.gameObject.SetActive(true);
                if (GameDataManager.Instance.CurScopeWeapon == null)
                {
                    mSprite_ScopeWeapon.spriteName = ScopeWeaponShadowIcon;
                }
                else
                {
                    mSprite_ScopeWeapon.spriteName = GameDataManager.Instance.CurScopeWeapon.BagIcon;
                }
                mSprite_ScopeWeapon.MakePixelPerfect();
            }
            if (GameDataManager.Instance.WaitPassLevelIDIndex < 6)
            {
                mButton_RemoteWeapon.enabled = false;//禁用远程
                mSprite_LockRemoteWeapon.gameObject.SetActive(true);
                mSprite_RemoteWeapon.gameObject.SetActive(false);
            }
            else
            {
                mButton_RemoteWeapon.enabled = true;//启用远程
                mSprite_LockRemoteWeapon.gameObject.SetActive(false);
                mSprite_RemoteWeapon.gameObject.SetActive(true);
                if (GameDataManager.Instance.CurSnipeWeapon == null)
                {
                    mSprite_RemoteWeapon.spriteName = RemoteWeaponShadowIcon;
                }
                else
                {
                    mSprite_RemoteWeapon.spriteName = GameDataManager.Instance.CurSnipeWeapon.BagIcon;
                }
                mSprite_RemoteWeapon.MakePixelPerfect();
            }
            if (GameDataManager.Instance.WaitPassLevelIDIndex < 8)
            {
                mButton_NearWeapon.enabled = false;//禁用近战
                mSprite_LockNearWeapon.gameObject.SetActive(true);
                mSprite_NearWeapon.gameObject.SetActive(false);
            }
            else
            {
                mButton_NearWeapon.enabled = true;//启用近战
                mSprite_LockNearWeapon.gameObject.SetActive(false);
                mSprite_NearWeapon.gameObject.SetActive(true);
                if (GameDataManager.Instance.CurNearWeapon == null)
                {
                    mSprite_NearWeapon.spriteName = NearWeaponShadowIcon;
                }
                else
                {
                    mSprite_NearWeapon.spriteName = GameDataManager.Instance.CurNearWeapon.BagIcon;
                }
                mSprite_NearWeapon.MakePixelPerfect();
            }


            // A candidate is a weapon not yet featured in the current cycle for which
            // WeaponIsUnlockNotBuy returns true.
            List<string> specialWeaponList = new List<string>();
            foreach (var item in SpecialWeapon)
            {
                if (item.Value == false)//如果没有上场过
                {

                    if (GameDataManager.Instance.WeaponIsUnlockNotBuy(item.Key))//这把武器已经解锁并且没购买过弹药的肯定是空的
                    {
                        specialWeaponList.Add(item.Key);
                    }
                }
            }
            // With no candidates left, every flag is reset and the scan repeats, starting a new
            // cycle. If the second scan also finds nothing, the featured widgets keep whatever
            // they showed before.
            if (specialWeaponList.Count == 0)
            {
                InitSpecialWeapon();
                foreach (var item in SpecialWeapon)
                {
                    if (item.Value == false)//如果没有上场过
                    {

                        if (GameDataManager.Instance.WeaponIsUnlockNotBuy(item.Key))//这把武器已经解锁并且没购买过弹药的肯定是空的
                        {
                            specialWeaponList.Add(item.Key);
                        }
                    }
                }
            }
            if (specialWeaponList.Count != 0)
            {
                // The integer overload of Random.Range excludes its maximum, so with three
                // candidates idx is 0, 1 or 2.
                int idx = UnityEngine.Random.Range(0, specialWeaponList.Count);
                curSpecailWeapon = new WeaponDataEntity(specialWeaponList[idx]);
                CurSpecailWeaponID = specialWeaponList[idx];
                // The featured art sprite name is the fixed prefix followed by the weapon ID, so
                // the atlas needs one sprite per featurable weapon.
                mSprite_AdvertisemntWeapon.spriteName = "ui_weapon_role_wb_" + CurSpecailWeaponID;
                // Reads the weapon's static config row by ID. Its Name is a localization key, not
                // display text.
                BeldeVia.Deploy.WEAPON weaponInfo = DataContainer<string, BeldeVia.Deploy.WEAPON>.Instance[CurSpecailWeaponID];
                string labelTypeTextKey = string.Empty;
                string labelNameTextKey = Localization.Get(weaponInfo.Name);
                // Maps the weapon type to the same localization keys the category buttons use for
                // their tips, plus a matching type icon. An unlisted type leaves the type key
                // empty and the icon unchanged.
                switch (weaponInfo.Type)
                {
                    case WeaponType.EWT_Speed:
                        labelTypeTextKey = "1080001";
                        mSprite_AdsWeaponType.spriteName = "ui_account_speed_2";
                        break;
                    case WeaponType.EWT_Scope:
                        labelTypeTextKey = "1080002";
                        mSprite_AdsWeaponType.spriteName = "ui_account_scope_2";
                        break;
                    case WeaponType.EWT_Snipe:
                        labelTypeTextKey = "1080003";
                        mSprite_AdsWeaponType.spriteName = "ui_account_snipe_2";
                        break;
                    case WeaponType.EWT_Near:
                        labelTypeTextKey = "1080004";
                        mSprite_AdsWeaponType.spriteName = "ui_account_near_2";
                        break; 
                    default:
                        break;
                }
                mLabel_AdsWeaponName.text = labelNameTextKey;
                mLabel_AdsWeaponType.text = Localization.Get(labelTypeTextKey);
                // Marks the chosen weapon as featured, so later shows skip it until every
                // candidate has been used and the flags reset.
                SpecialWeapon[specialWeaponList[idx]] = true;
            }


            // Asks listeners to hide the role model while this window is up. Button_Return sends
            // UI_ShowRole to undo it.
            Message msg = new Message("UI_HideRole");
            MsgManager.Instance.SendMessage(msg);
            return true;
        }

        /// <summary>
        /// Dispatches on the clicked object's name. Each category button plays a sound, hides this
        /// window, records the chosen type, opens WndWeaponList and then sets its tip label. The
        /// type is set before Open, and the label is written only after Open.
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Return":
                    AudioManager.Instance.Play("Audio_Button_Rreturn");
                    Hide();
                    WndMain.Instance.Show();

                    Message msg = new Message("UI_ShowRole");
                    MsgManager.Instance.SendMessage(msg);
                    break;
                case "Button_RemoteWeapon"://狙击武器
                    {
                        AudioManager.Instance.Play("Audio_Button_True");
                        Hide();
                        mCurSelectWeaponType = WeaponType.EWT_Snipe;
                        Window<WndWeaponList>.Instance.Open(true);
                        Window<WndWeaponList>.Instance.Label_Tips.text = Localization.Get("1080003");
                    }
                    break;
                case "Button_SpeedWeapon":
                    {
                        AudioManager.Instance.Play("Audio_Button_True");
                        Hide();
                        mCurSelectWeaponType = WeaponType.EWT_Speed;
                        Window<WndWeaponList>.Instance.Open(true);
                        Window<WndWeaponList>.Instance.Label_Tips.text = Localization.Get("1080001");
                    }
                    break;
                case "Button_ScopeWeapon":
                    {
                        AudioManager.Instance.Play("Audio_Button_True");
                        Hide();
                        mCurSelectWeaponType = WeaponType.EWT_Scope;
                        Window<WndWeaponList>.Instance.Open(true);
                        Window<WndWeaponList>.Instance.Label_Tips.text = Localization.Get("1080002");
                    }

                    break;
                case "Button_NearWeapon":
                    {
                        AudioManager.Instance.Play("Audio_Button_True");
                        Hide();
                        mCurSelectWeaponType = WeaponType.EWT_Near;
                        Window<WndWeaponList>.Instance.Open(true);
                        Window<WndWeaponList>.Instance.Label_Tips.text = Localization.Get("1080004");
                    }
                    break;
                // Opens the list on the featured weapon's own category and, after opening,
                // preselects that weapon through SelectWeapon.
                case "Button_Advertisement":
                    {
                        AudioManager.Instance.Play("Audio_Button_True");
                        Hide();
                        mCurSelectWeaponType = curSpecailWeapon.Type;
                        Window<WndWeaponList>.Instance.Open(true);
                        Window<WndWeaponList>.Instance.Label_Tips.text = Localization.Get("1080005");
                        Window<WndWeaponList>.Instance.SelectWeapon(curSpecailWeapon);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// WeaponIsNewUnLock is read as a list parallel to GameDataManager.Weapons: an entry equal
        /// to 1 marks weapon i as newly unlocked and lights its category's dot. For example,
        /// entries [0,1,0] where Weapons[1] is a scope weapon show only the scope dot. Weapons must
        /// have at least as many entries as WeaponIsNewUnLock.
        /// </summary>
        public void ShowPoint()
        {
            bool speedWeaponPoint = false;
            bool scopeWeaponPoint = false;
            bool remoteWeaponPoint = false;
            bool nearWeaponPoint = false;
            for (int i = 0; i < GameDataManager.Instance.WeaponIsNewUnLock.Count; i++)
            {
                if (GameDataManager.Instance.WeaponIsNewUnLock[i].Equals(1))
                {
                    WeaponDataEntity weaponInfo = GameDataManager.Instance.Weapons[i];
                    switch (weaponInfo.Type)
                    {
                        case WeaponType.EWT_Speed:
                            speedWeaponPoint = true;
                            break;
                        case WeaponType.EWT_Scope:
                            scopeWeaponPoint = true;
                            break;
                        case WeaponType.EWT_Snipe:
                            remoteWeaponPoint = true;
                            break;
                        case WeaponType.EWT_Near:
                            nearWeaponPoint = true;
                            break;
                        default:
                            break;
                    }
                }
            }
            // All four dots are set on every call, so a category whose new unlocks have been
            // cleared loses its dot here.
            mSpriteSpeedWeaponPoint.gameObject.SetActive(speedWeaponPoint);
            mSpriteScopeWeaponPoint.gameObject.SetActive(scopeWeaponPoint);
            mSpriteRemoteWeaponPoint.gameObject.SetActive(remoteWeaponPoint);
            mSpriteNearWeaponPoint.gameObject.SetActive(nearWeaponPoint);//为真就显示，为假就不显示
        }
        #endregion 重写
        #region 函数

        // 重置背包
        public void ReastWeaponItem()
        {
        }

        private void CreateWeaponItem()
        {
        }

        private void DestroyWeaponItem()
        {
        }

        public void UpdateArrow()
        {
        }

        public void OpenBuyPrompt(bool succeed, bool isDiamondCost, uint cost = 0)
        {
        }

        /// <summary>
        /// Returns null for every ResID, so callers get no item from this lookup and must handle
        /// null.
        /// </summary>
        public ItemWeapon GetItemWeaponForResID(string ResID)
        {
            return null;
        }

        #endregion 函数
    }
}
