/*
 * A role upgrade window that lets the player raise either a role's level, which raises its max HP,
 * or its skill level, which raises skill damage. OnOpen binds the widgets, and InitRoleUpLvInfo
 * then fills them from a RoleDataEntity and selects the level project. Clicking a project button
 * recomputes the current level, the max level and the cost, and hands them to a RoleUpLvProject.
 * That object writes to the window's shared price label, upgrade button, max-level sprite and
 * level marks through the singleton. The upgrade button sends the price shown in the label to
 * GameDataManager.UpLvRole, whose callbacks either refresh the view and report progress, or open a
 * prompt that can lead to the gold store.
 */
using System;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    /// <summary>
    /// Singleton window; OnOpen must have run before InitRoleUpLvInfo or any project selection,
    /// because those methods write to widgets that OnOpen assigns.
    /// </summary>
    public class WndRoleUpLv : WindowT
    {
        /// <summary>
        /// Backing field for Instance; SetInstanceNull clears it, so the next access to Instance
        /// builds a new window object.
        /// </summary>
        private static WndRoleUpLv mInstance;

        /// <summary>
        /// Display names for project 0 (role level) and project 1 (skill level); they are localized
        /// once, when the class is first initialised, and keep that text afterwards.
        /// </summary>
        public static string[] ProjectNames = new string[]{Localization.Get("1040014"),Localization.Get("1040015")};

        /// <summary>
        /// Icon name prefixes per project; RoleUpLvProject appends "1" for the selected state and
        /// "2" for the unselected state.
        /// </summary>
        public static string[] RoleUpLvTypeIcons_Names = new string[]{"ui_weapon_role_uplv_jsdj_","ui_weapon_role_uplv_jsjn_"};

        /// <summary>
        /// Sprite for a level mark that has already been reached; UpLvMark_2 is used for marks not
        /// yet reached.
        /// </summary>
        public static string UpLvMark_1 = "ui_wls_point";

        public static string UpLvMark_2 = "ui_wls_point_0";

        /// <summary>
        /// Project 0 is role level and project 1 is skill level; the index matches the "#i" suffix
        /// of the widget names and of the button names handled in OnClicked.
        /// </summary>
        private RoleUpLvProject[] mRoleUpLvProjects = new RoleUpLvProject[2];
        /// <summary>
        /// Level marks shared by both projects; with ten marks, at most ten level steps can be
        /// shown.
        /// </summary>
        private UISprite[] mSpriteMarks = new UISprite[10];

        private RoleDataEntity mRoleData;
        private UISprite mSprite_Quality;
        private UILabel mLabel_Name;
        private UILabel mLabel_UplvProject;
        private UILabel mLabel_Level;
        private UILabel mLabel_Hp;
        private UILabel mLabel_SkillLv;
        private UILabel mLabel_NextLevel;
        private UILabel mLabel_NextHp;
        private UILabel mLabel_NextSkillLv;
        private UISprite mSprite_LevelUp;
        private UISprite mSprite_SkillUp;
        private UISprite mSprite_SkillIcon;
        private UILabel mLabel_SkillDescribe;
        /// <summary>
        /// The project currently drawn as selected; SelectRoleUpLvProject uses it to deselect the
        /// previous project before selecting a new one.
        /// </summary>
        private RoleUpLvProject mCurSeletProject;
        private UIButton mButton_UpLv;
        private UILabel mLabel_Price;
        private UISprite mSprite_PriceIcon;
        private UILabel mLabel_UpLv;
        private UISprite mSprite_LvMax;

        /// <summary>
        /// Option sent to UpLvRole; it is kept in step with mCurRoleUplvOptionIndex (0 is
        /// ERO_RoleLevel, 1 is ERO_SkillLevel).
        /// </summary>
        private RoleDataEntity.ERoleUplvOption mCurRoleUplvOption;
        /// <summary>
        /// Project index that UpLvSucceed uses to reselect the same project and to pick the levels
        /// shown in the success window.
        /// </summary>
        private int mCurRoleUplvOptionIndex;


        public override string PrefabName { get { return "WndRoleUpLv"; } }

        /// <summary>
        /// Creates the window lazily and also stores it in the base class's msInstance field.
        /// </summary>
        public static WndRoleUpLv Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new WndRoleUpLv();
                    mInstance.msInstance = mInstance;
                }
                return mInstance;
            }
        }

        /// <summary>
        /// True only while an instance exists and its WndObject has been created, so it is false
        /// both before the window is opened and after SetInstanceNull.
        /// </summary>
        public static bool Exist
        {
            get
            {
                return ( mInstance != null && mInstance.WndObject != null );
            }
        }

        /// <summary>
        /// Registers this window as the base WindowT.Instance, creating it if needed.
        /// </summary>
        public static void NewbieCourseInit()
        {
            WindowT.Instance = Instance;
        }

        protected override void SetInstanceNull()
        {
            mInstance = null;
            base.SetInstanceNull();
        }

        public RoleDataEntity RoleData { get { return mRoleData; } }
        public UILabel Label_UplvProject { get { return mLabel_UplvProject; } }
        public UISprite[] SpriteMarks { get { return mSpriteMarks; } }
        public UIButton Button_UpLv { get { return mButton_UpLv; } }
        public UILabel Label_Price { get { return mLabel_Price; } }
        public UISprite Sprite_PriceIcon { get { return mSprite_PriceIcon; } }
        public UILabel Label_UpLv { get { return mLabel_UpLv; } }
        public UISprite Sprite_LvMax { get { return mSprite_LvMax; } }

        /// <summary>
        /// Looks up every widget by its object name; a project's widgets are named with a "#index"
        /// suffix.
        /// </summary>
        protected override bool OnOpen()
        {
            mSprite_Quality = Sprite("Sprite_Quality");
            mLabel_Name = Label("Label_Name");
            mLabel_UplvProject = Label("Label_UplvProject");
            mLabel_Level = Label("Label_Level");
            mLabel_Hp = Label("Label_Hp");
            mLabel_SkillLv = Label("Label_SkillLv");
            mLabel_NextLevel = Label("Label_NextLevel");
            mLabel_NextHp = Label("Label_NextHp");
            mLabel_NextSkillLv = Label("Label_NextSkillLv");
            mSprite_LevelUp = Sprite("Sprite_LevelUp");
            mSprite_SkillUp = Sprite("Sprite_SkillUp");
            mSprite_SkillIcon = Sprite("Sprite_SkillIcon");
            mLabel_SkillDescribe = Label("Label_SkillDescribe");
            // Each project takes its selection frame, its icon, its floor sprite, its button
            // collider, its localized name and its icon prefix from the same index.
            for (int i = 0; i < mRoleUpLvProjects.Length; i++)
            {
                mRoleUpLvProjects[i] = new RoleUpLvProject(Sprite("Sprite_DataSelect#" + i),
                    Sprite("Sprite_Icon#" + i),
                    Sprite("Sprite_UpLvFloor#" + i),
                    Button("Button_UpLvProject#" + i),
                    ProjectNames[i],
                    RoleUpLvTypeIcons_Names[i]);
            }
            // Looks up all ten marks; which ones are shown is decided later by
            // RoleUpLvProject.SelectProject.
            for (int i = 0; i < mSpriteMarks.Length; i++)
            {
                mSpriteMarks[i] = Sprite("Sprite_Mark#" + i);
            }
            mButton_UpLv = UButton("Button_UpLv");
            mLabel_Price = Label("Label_Price");
            mSprite_PriceIcon = Sprite("Sprite_PriceIcon");
            mLabel_UpLv = Label("Label_UpLv");
            mSprite_LvMax = Sprite("Sprite_LvMax");

            return true;
        }

        /// <summary>
        /// Routes clicks by the name of the GameObject; names not listed here are ignored.
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                // Returning closes this window and shows the role list window and the role info
                // window again.
                case "Button_Return":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
                    Close();
                    Window<WndRole>.Instance.Show();
                    WndRoleInfo.Instance.Show();
                    break;
                case "Button_UpLvProject#0":
                    SelectRoleUpLvProject(0);
                    break;
                case "Button_UpLvProject#1":
                    SelectRoleUpLvProject(1);
                    break;
                case "Button_UpLv":
                    UpLvSelectedProject();
                    break;
            }
        }

        /// <summary>
        /// Fills the window from one role and selects project 0 as the default; the "next" labels
        /// and arrows are shown only while a next value exists (greater than 0).
        /// </summary>
        public void InitRoleUpLvInfo(RoleDataEntity rde)
        {
            mRoleData = rde;
            // The quality value is used directly as an index into WndRoleInfo.RoleQuality, so it
            // must be within that array.
            mSprite_Quality.spriteName = WndRoleInfo.RoleQuality[rde.QualityValue];
            mLabel_Name.text = Localization.Get(rde.Name);
            mLabel_Level.text = rde.CurrentRoleLevel.ToString();
            mLabel_Hp.text = rde.MaxHp.ToString();
            mLabel_SkillLv.text = rde.CurrentSkillLevel.ToString();
            if (rde.NextMaxHpValue > 0)
            {
                mLabel_NextLevel.text = (rde.CurrentRoleLevel + 1).ToString();
                mLabel_NextHp.text = rde.NextMaxHpValue.ToString();
                mSprite_LevelUp.gameObject.SetActive(true);
            }
            else
            {
                mLabel_NextLevel.text = string.Empty;
                mLabel_NextHp.text = string.Empty;
                mSprite_LevelUp.gameObject.SetActive(false);
            }
            if (rde.NextSkillDamageValue > 0)
            {
                mLabel_NextSkillLv.text = (rde.CurrentSkillLevel + 1).ToString();
                // Replaces "$" in the skill text with the current damage in NGUI colour markup,
                // followed by a green increase; for example, current 40 and next 55 give
                // "[FFC62EFF]40[-][66FF00FF](+15)[-]".
                mLabel_SkillDescribe.text = Localization.Get(rde.SkillDes).Replace("$", 
                    string.Format("[FFC62EFF]{0}[-]", rde.CurrentSkillDamageValue)
                    + string.Format("[66FF00FF](+{0})[-]", rde.NextSkillDamageValue-rde.CurrentSkillDamageValue));
                mSprite_SkillUp.gameObject.SetActive(true);
            }
            else
            {
                mLabel_NextSkillLv.text = string.Empty;
                // At max skill level only the current damage is put in place of "$".
                mLabel_SkillDescribe.text = Localization.Get(rde.SkillDes).Replace("$", 
                    string.Format("[FFC62EFF]{0}[-]", rde.CurrentSkillDamageValue));
                mSprite_SkillUp.gameObject.SetActive(false);
            }
            mSprite_SkillIcon.spriteName = rde.SkillIcon;

            // GetCurUplvProgress is read by index 0 and index 1, so it must return at least one
            // value per project.
            float[] progress = rde.GetCurUplvProgress();
            for (int i = 0; i < mRoleUpLvProjects.Length; i++)
            {
                mRoleUpLvProjects[i].InitProject(progress[i]);
            }
            // Selects the level project with the same arguments SelectRoleUpLvProject would
            // compute for index 0, without playing the click sound.
            mCurSeletProject = mRoleUpLvProjects[0];
            mCurSeletProject.SelectProject(true, 
                mRoleData.IsMaxLevel(RoleDataEntity.ERoleUplvOption.ERO_RoleLevel), 
                mRoleData.CurrentMaxHpCost,
                (int)rde.CurrentRoleLevel - 1,
                (int)rde.MaxRoleLevel - 1);
            mCurRoleUplvOption = RoleDataEntity.ERoleUplvOption.ERO_RoleLevel;
            mCurRoleUplvOptionIndex = 0;
        }

        /// <summary>
        /// Works out the cost and the levels for the chosen project, records the option for the
        /// upgrade request, and redraws the shared widgets through SelectProject.
        /// </summary>
        private void SelectRoleUpLvProject(int index)
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            mCurRoleUplvOptionIndex = index;
            int curLevel = 0;
            int maxLevel = 0;
            bool isMaxLevel = false;
            uint cost = 0;
            switch (index)
            {
                case 0:
                    // Levels are passed minus one, and SelectProject subtracts one more; for
                    // example, level 3 of 5 gives 2 and 4 here, so marks 0–3 are shown and marks
                    // 0–1 are filled.
                    curLevel = (int)mRoleData.CurrentRoleLevel - 1;
                    maxLevel = (int)mRoleData.MaxRoleLevel - 1;
                    isMaxLevel = mRoleData.IsMaxLevel(RoleDataEntity.ERoleUplvOption.ERO_RoleLevel);
                    cost = mRoleData.CurrentMaxHpCost;
                    mCurRoleUplvOption = RoleDataEntity.ERoleUplvOption.ERO_RoleLevel;
                    break;
                case 1:
                    curLevel = (int)mRoleData.CurrentSkillLevel - 1;
                    maxLevel = (int)mRoleData.MaxSkillLevel - 1;
                    isMaxLevel = mRoleData.IsMaxLevel(RoleDataEntity.ERoleUplvOption.ERO_SkillLevel);
                    cost = mRoleData.CurrentSkillDamageCost;
                    mCurRoleUplvOption = RoleDataEntity.ERoleUplvOption.ERO_SkillLevel;
                    break;
            }
            // The deselect call also writes the shared labels and marks using its default
            // arguments, so the select call below must always come after it to leave the correct
            // values showing.
            if (mCurSeletProject != mRoleUpLvProjects[index])
            {
                mCurSeletProject.SelectProject(false);
                mCurSeletProject = mRoleUpLvProjects[index];
            }
            // This runs even when the same project is clicked again, which is how UpLvSucceed
            // refreshes the price and the marks after an upgrade.
            mCurSeletProject.SelectProject(true, isMaxLevel, cost, curLevel, maxLevel);
        }

        /// <summary>
        /// 角色的升级
        /// </summary>
        private void UpLvSelectedProject()
        {
            // Upgrade entry point; it goes straight to the request without a local check.
            RequestUpLvRoleSucceed();
        }

        /// <summary>
        /// 请求成功
        /// </summary>
        private void RequestUpLvRoleSucceed()
        {
            // The price is parsed back from the label text that SelectProject wrote, so that label
            // must hold a plain unsigned number when the button is pressed.
            Singleton<GameDataManager>.Instance.UpLvRole(mRoleData, mCurRoleUplvOption, 
                System.Convert.ToUInt32(mLabel_Price.text), UpLvSucceed, UpLvFailed);
        }
        /// <summary>
        /// 升级成功
        /// </summary>
        private void UpLvSucceed()
        {
            // Refreshes only the part of the view for the option that was upgraded, using the
            // values the role data now holds after the upgrade.
            Singleton<AudioManager>.Instance.Play("Audio_ShowBox_GetGoods", 3);
            float progress = 0f;
            switch (mCurRoleUplvOption)
            {
                case RoleDataEntity.ERoleUplvOption.ERO_RoleLevel:
                    mLabel_Level.text = mRoleData.CurrentRoleLevel.ToString();
                    mLabel_Hp.text = mRoleData.MaxHp.ToString();
                    if (mRoleData.NextMaxHpValue > 0)
                    {
                        mLabel_NextLevel.text = (mRoleData.CurrentRoleLevel + 1).ToString();
                        mLabel_NextHp.text = mRoleData.NextMaxHpValue.ToString();
                        mSprite_LevelUp.gameObject.SetActive(true);
                    }
                    else
                    {
                        mLabel_NextLevel.text = string.Empty;
                        mLabel_NextHp.text = string.Empty;
                        mSprite_LevelUp.gameObject.SetActive(false);
                    }
                    progress = mRoleData.GetCurUplvProjectProgress(RoleDataEntity.ERoleUplvOption.ERO_RoleLevel);
                    // Also updates the HP label of the role info window, which is shown again when
                    // this window returns.
                    WndRoleInfo.Instance.Label_Hp.text = mRoleData.MaxHp.ToString();
                    break;
                case RoleDataEntity.ERoleUplvOption.ERO_SkillLevel:
                    mLabel_SkillLv.text = mRoleData.CurrentSkillLevel.ToString();
                    // The if block below sets this label again, so the block decides the final
                    // text.
                    mLabel_NextSkillLv.text = mRoleData.NextSkillDamageValue > 0 ? (mRoleData.CurrentSkillLevel + 1).ToString() : string.Empty;
                    if (mRoleData.NextSkillDamageValue > 0)
                    {
                        mLabel_NextSkillLv.text = (mRoleData.CurrentSkillLevel + 1).ToString();
                        mLabel_SkillDescribe.text = Localization.Get(mRoleData.SkillDes).Replace("$", 
                            string.Format("[FFC62EFF]{0}[-]", mRoleData.CurrentSkillDamageValue)
                            + string.Format("[66FF00FF](+{0})[-]", mRoleData.NextSkillDamageValue - mRoleData.CurrentSkillDamageValue));
                        mSprite_SkillUp.gameObject.SetActive(true);
                    }
                    else
                    {
                        mLabel_NextSkillLv.text = string.Empty;
                        mLabel_SkillDescribe.text = Localization.Get(mRoleData.SkillDes).Replace("$",
                            string.Format("[FFC62EFF]{0}[-]", mRoleData.CurrentSkillDamageValue));
                        mSprite_SkillUp.gameObject.SetActive(false);
                    }
                    progress = mRoleData.GetCurUplvProjectProgress(RoleDataEntity.ERoleUplvOption.ERO_SkillLevel);
                    break;
            }
            // Reselecting the same index refreshes the price, the max-level state and the marks
            // for the new level.
            SelectRoleUpLvProject(mCurRoleUplvOptionIndex);
            // Opens the success window with the new levels, minus one, for the upgraded project.
            ShowRoleLevelupSuccess(mCurRoleUplvOptionIndex);
            //成就
            Singleton<GameDataManager>.Instance.UnLockLoaclAchievement(LocalAchievementType.LAT_FirstUpRole,1);
            // Every successful upgrade adds 1 to both local achievements and 1 to the
            // role-or-weapon daily task.
            Singleton<GameDataManager>.Instance.UnLockLoaclAchievement(LocalAchievementType.LAT_UpRole, 1);
            Singleton<GameDataManager>.Instance.AddDailyTask(ETaskType.ETT_UpRoleOrWeapon, 1);
            //更新排行榜数据
            if (Singleton<GameDataManager>.Instance.DefendRoleId == mRoleData.ResID && Singleton<GameDataManager>.Instance.PvpRank > 0)
            {
                // The leaderboard is updated only for the role set as the PvP defender while the
                // player has a PvP rank; with no server connection, the update is skipped, and
                // because this is the last step nothing else is lost.
                if (!Singleton<AccountDataManager>.Instance.CheckGameServerConnected())
                { return; }
                // Builds the defender snapshot for the PvP data: the role, its equipment and the
                // defend weapon.
                PB.item_role roleInfo = new PB.item_role();
                PB.item_weapon weaponInfo = new PB.item_weapon();
                roleInfo.id = Helper.ConvertStringToByteArrayForProtocolBuffer(mRoleData.ResID);
                // Role levels are sent as "roleLevel-skillLevel", for example "4-2"; CurEquiped
                // must contain an entry for this role's ResID.
                roleInfo.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(mRoleData.CurrentRoleLevel + "-" + mRoleData.CurrentSkillLevel);
                roleInfo.equip = Helper.ConvertStringToByteArrayForProtocolBuffer(Singleton<AccountDataManagerHelper>.Instance.CurEquipToString(Singleton<GameDataManager>.Instance.CurEquiped[mRoleData.ResID]));
                WeaponDataEntity weaponEnt = Singleton<GameDataManager>.Instance.GetWeaponById(Singleton<GameDataManager>.Instance.DefendWeaponId);
                weaponInfo.id = Helper.ConvertStringToByteArrayForProtocolBuffer(weaponEnt.ResID);
                // Weapon levels are joined in a fixed order: attack, magazine, shoot distance,
                // buff.
                weaponInfo.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(weaponEnt.CurrentAttackLv + "-"
                    + weaponEnt.CurrentMaxMagazineNumLv + "-" + weaponEnt.CurrentShootDistLv + "-" + weaponEnt.CurrentBuffLv);
                weaponInfo.get = true;
                // The growth level is sent cast to int, together with a literal 0 and a null final
                // argument.
                Singleton<AccountDataManagerHelper>.Instance.UpDatePvpData(Singleton<GameDataManager>.Instance.PlayerName,
                    Singleton<GameDataManager>.Instance.CountryName,
                    (int)Singleton<GameDataManager>.Instance.Player.ID__PLAYER_GROWTH_LV,
                    0, roleInfo, weaponInfo, null);
            }
        }

        /// <summary>
        /// show uplevel success window 
        /// </summary>
        private void ShowRoleLevelupSuccess(int index)
        {
            // Uses the same minus-one level values that SelectRoleUpLvProject passes to
            // SelectProject; an index other than 0 or 1 leaves both at 0.
            int currentLv = 0;
            int maxLv = 0;
            switch (index)
            {
                case 0:
                    currentLv = (int)mRoleData.CurrentRoleLevel - 1;
                    maxLv = (int)mRoleData.MaxRoleLevel - 1;
                    break;
                case 1:
                    currentLv = (int)mRoleData.CurrentSkillLevel - 1;
                    maxLv = (int)mRoleData.MaxSkillLevel - 1;
                    break;
            }
            // The window is opened first so that it exists before Show receives the levels.
            Window<WndWeaponLevelSuccess>.Instance.OpenAndShow();
            Window<WndWeaponLevelSuccess>.Instance.Show(currentLv, maxLv);
        }
        /// <summary>
        /// 升级失败
        /// </summary>
        private void UpLvFailed()
        {
            // The confirm action switches the store to gold goods only if the store window is
            // already open, then hides the prompt.
            Action RightFun = () =>
            {
                //-商店切换到金币界面
                if (Window<WndDiamondGoldStore>.Exist)
                {
                    Window<WndDiamondGoldStore>.Instance.SetShowType(EStoreGoodsType.Gold);
                }
                //--关闭当前窗口
                Window<WndPromptBox>.Instance.Hide();
            };
            // The cancel action only hides the prompt.
            Action LeftFun = () =>
            {
                //--关闭当前窗口
                Window<WndPromptBox>.Instance.Hide();
            };
            // Shows the failure title and text with the confirm action first and the cancel action
            // passed for the two remaining callbacks, followed by the two button captions.
            Window<WndPromptBox>.Instance.SettingPanel(Localization.Get("1040016"), Localization.Get("1040017"), RightFun, LeftFun, LeftFun, Localization.Get("1250024"), Localization.Get("1250025"));
            Window<WndPromptBox>.Instance.Show();
        }
    }

    /// <summary>
    /// State of one upgrade option's tab: its selection frame, icon, floor background and button
    /// collider, plus the name and icon prefix it shows.
    /// </summary>
    public class RoleUpLvProject
    {
        private UISprite mSprite_DataSelect;
        private UISprite mIcon;
        private UISprite mSprite_UpLvFloor;
        private BoxCollider mButton_Collider;
        private string mProjectName;
        private string mIconPrefix;

        public RoleUpLvProject(UISprite dataSelect, 
            UISprite icon, 
            UISprite upLvFloor, 
            BoxCollider collider,
            string name,
            string prefix)
        {
            // Stores the widgets as given; none of them are checked for null.
            mSprite_DataSelect = dataSelect;
            mIcon = icon;
            mSprite_UpLvFloor = upLvFloor;
            mButton_Collider = collider;
            mProjectName = name;
            mIconPrefix = prefix;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitProject(float progress)
        {
            // Resets the tab to its unselected look: frame hidden, unselected icon, unselected
            // background at width 180.
            mSprite_DataSelect.gameObject.SetActive(false);
            mIcon.spriteName = mIconPrefix + "2";
            mSprite_UpLvFloor.spriteName = ItemRole.ItemBackgroundPicture_NoSelected;
            mSprite_UpLvFloor.width = 180;
        }

        /// <summary>
        /// UIRoleUpLevel界面相关设置
        /// </summary>
        public void SelectProject(bool select, bool isMaxLv = false, uint price = 0, int num = 0, int maxNum = 0)
        {
            // Draws the tab as selected or unselected, then writes to the window's shared widgets,
            // so whichever call comes last decides what the window shows.
            mSprite_DataSelect.gameObject.SetActive(select);
            if (select)
            {
                mIcon.spriteName = mIconPrefix + "1";
                // When selected, the tab uses the selected background at width 200; when
                // unselected, it goes back to width 180 as in InitProject.
                mSprite_UpLvFloor.spriteName = ItemWeapon.ItemBackgroundPicture_IsSelected;
                mSprite_UpLvFloor.width = 200;
            }
            else
            {
                mIcon.spriteName = mIconPrefix + "2";
                mSprite_UpLvFloor.spriteName = ItemWeapon.ItemBackgroundPicture_NoSelected;
                mSprite_UpLvFloor.width = 180;
            }
            // A selected tab's collider is disabled, so its button cannot be clicked again until
            // another tab is selected.
            mButton_Collider.enabled = !select;
            WndRoleUpLv.Instance.Label_UplvProject.text = mProjectName;
            // At max level the upgrade button is hidden and the max-level sprite is shown; the
            // price label then keeps whatever text it had before.
            if (isMaxLv)
            {
                WndRoleUpLv.Instance.Button_UpLv.gameObject.SetActive(false);
                WndRoleUpLv.Instance.Sprite_LvMax.gameObject.SetActive(true);
            }
            else
            {
                WndRoleUpLv.Instance.Button_UpLv.gameObject.SetActive(true);
                WndRoleUpLv.Instance.Label_Price.text = price.ToString();
                WndRoleUpLv.Instance.Sprite_PriceIcon.gameObject.SetActive(true);
                WndRoleUpLv.Instance.Label_UpLv.text = "LvUp";    
                WndRoleUpLv.Instance.Sprite_LvMax.gameObject.SetActive(false);
            }

            // Turns num into the index of the last filled mark and maxNum into the index of the
            // last visible mark; for example, num 2 and maxNum 4 give 1 and 3.
            num--;maxNum--;
            // Marks after maxNum are hidden; the marks from 0 to num use UpLvMark_1 and the rest
            // use UpLvMark_2; a maxNum below 0 hides all of them.
            for (var i = 0; i < WndRoleUpLv.Instance.SpriteMarks.Length; i++)
            {
                if (i > maxNum)
                {
                    WndRoleUpLv.Instance.SpriteMarks[i].gameObject.SetActive(false);
                }
                else
                {
                    WndRoleUpLv.Instance.SpriteMarks[i].gameObject.SetActive(true);
                    if (i <= num)
                    {
                        WndRoleUpLv.Instance.SpriteMarks[i].spriteName = WndRoleUpLv.UpLvMark_1;
                    } 
                    else
                    {
                        WndRoleUpLv.Instance.SpriteMarks[i].spriteName = WndRoleUpLv.UpLvMark_2;
                    }
                    // Resizes each visible mark to its sprite's native size after its sprite has
                    // been changed.
                    WndRoleUpLv.Instance.SpriteMarks[i].MakePixelPerfect();
                }
            }
        }
    }
}
