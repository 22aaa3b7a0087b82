/*
 * Runs the game's main menu window. OnOpen looks up its widgets by name, sets the sign-in button
 * from the week sign states and the last sign date, fills the chapter progress bar and subscribes
 * to the UI messages that toggle the unlock markers. OnShow may start newbie course steps, asks
 * for the role to be shown and hooks a per-frame timer that re-checks the give-power button every
 * 30 seconds. Clicks are routed by GameObject name to other windows, cloud save prompts, a share
 * action and rewarded video ads. A lazily built static instance is shared with the static
 * Reset_RedDot_Activity and is cleared through SetInstanceNull.
 */
using BeldeVia.Deploy;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 主窗口
    /// </summary>
    public class WndMain : WindowT
    {
        /// <summary>
        /// Null until Instance is first read and set back to null by SetInstanceNull, so the next
        /// read builds a fresh window object.
        /// </summary>
        static WndMain mInstance = null;

        ItemWeapon mCurEquipWeaponItem;
        ItemRole mCurEquipRoleItem;
        /// <summary>
        /// These widget references are filled only in OnOpen by name lookup, so methods that use
        /// them, such as SetSignInAward, SetCountDown or RefreshCurProgress, depend on the window
        /// having been opened first.
        /// </summary>
        UIButton mButton_Sign;
        UISprite mSprite_Sign;
        UILabel mLabel_Sign;
        UILocalize mUILocalize_Sign;
        GameObject mSignEffect;
        UILabel mLabelCountDown;
        UILocalize mLabel_Chapter;
        UILabel mLabel_LevelProgress;
        UILabel mLabel_FreeGems;
        UISprite mSprite_LevelProgress;
        UISprite mSpriteTaskPoint;
        UISprite mSpriteEquipPoint;
        UISprite mSpriteRolePoint;
        UISprite mSpriteMailRedDot;
        UISprite mSpriteWeaponPoint;
        UISprite mSpriteEquipImportant;
        UISprite mSpriteUnlockDailycopy;
        UISprite mSpriteUnlockPvp;
        UISprite mSpriteGray;
        UIButton mButton_GivePower;
        GameObject mSprite_RedDot_Activity;
        UILabel mLabelVideoAdnum;
        UIWidget mWidgetUpDownLoad;
        UIButton mButton_Download;
        UIButton mButton_Upload;

        /// <summary>
        /// Builds the window object on first access and also stores it in the inherited msInstance
        /// field; building it does not mean its prefab is loaded, which is what Exist checks.
        /// </summary>
        static public WndMain Instance
        {
            get {
			    if (mInstance == null) { 
				    mInstance = new WndMain();
				    mInstance.msInstance = mInstance;
			    }
			    return mInstance;
		    }
        }

        /// <summary>
        /// True only when the instance exists and its WndObject is set, so static code can test it
        /// before touching widgets of a window that may not be loaded.
        /// </summary>
        static public bool Exist
        {
            get { return mInstance != null && mInstance.WndObject != null; }
        }

        /// <summary>
        /// Points the shared WindowT.Instance at this window, creating the window object if it does
        /// not exist yet.
        /// </summary>
        static public void NewbieCourseInit()
        {
            WindowT.Instance = WndMain.Instance;
        }

        /// <summary>
        /// Clears the static reference first, so a later Instance read creates a new window instead
        /// of returning the one being torn down.
        /// </summary>
        protected override void SetInstanceNull()
        {
            mInstance = null;
            base.SetInstanceNull();
        }

        /// <summary>
        /// Name of the prefab the base window loads for this window.
        /// </summary>
        public override string PrefabName
        {
            get { return "WndMain"; }
        }

        public ItemWeapon CurEquipWeaponItem
        {
            get { return mCurEquipWeaponItem; }
            set { mCurEquipWeaponItem = value; }
        }

        public ItemRole CurEquipRoleItem
        {
            get { return mCurEquipRoleItem; }
            set { mCurEquipRoleItem = value; }
        }

        public UILabel LabelGold
        {
            get { return null; }
        }
        public UISprite SpriteNewRoleMark
        {
            get { return null; }
        }

        public UISprite SpriteNewWeaponMark
        {
            get { return null; }
        }

        public AwardButton[] AwardButtons
        {
            get { return null; }
        }

        public UIGrid GridAward
        {
            get { return null; }
        }

        public UISprite Sprite_LotteryLock
        {
            // Looked up by name on every read rather than cached in a field like the widgets set
            // in OnOpen.
            get { return Sprite("Sprite_LotteryLock"); }
        }

        public UISprite Sprite_EquipLock
        {
            get { return Sprite("Sprite_EquipLock"); }
        }

        public UISprite Sprite_BackpackLock
        {
            get { return Sprite("Sprite_BackpackLock"); }
        }

        public UIWidget Widget_Award
        {
            get { return UWidget("Widget_Award"); }
        }

        public UISprite Sprite_NewEquip
        {
            get { return null; }
        }

        public UISprite Sprite_NewTask
        {
            get { return null; }
        }

        public UILabel Label_Time
        {
            get { return null; }
        }

        public void OpenCommonLevel() { }

        public void OpenWeaponWindow() { }

        public void CloseSecondLvWnd(string wndName) { }

        public void InitGiftButton() { }

        /// <summary>
        /// 签到按钮初始化，当天是否可签到
        /// </summary>
        /// <param name="canSign"></param>
        public void SetSignInAward(bool canSign, bool hide = false)
        {
            // Hiding wins over canSign: with hide set, neither the label, the effect nor the icon
            // is touched.
            if (hide)
            {
                this.mButton_Sign.gameObject.SetActive(false);
            }
            else
            {
                this.mButton_Sign.gameObject.SetActive(true);
                if (canSign)
                {
                    // A signable day shows the button effect, and the label takes a different
                    // localized text than on a non-signable day.
                    this.mLabel_Sign.text = Localization.Get("1020020");
                    this.mSignEffect.SetActive(true);
                }
                else
                {
                    this.mLabel_Sign.text = Localization.Get("1020019");
                    this.mSignEffect.SetActive(false);
                }
                // The sign index wraps over seven gift slots, for example SignIndex 9 gives index
                // 2, the third entry of SignGift.
                int index = Singleton<GameDataManager>.Instance.SignIndex % 7;
                // The gift's TargetType, turned into a string, is the key into the item table
                // whose IconValue becomes the sign button's sprite.
                string id = Singleton<GameDataManager>.Instance.Player.SignGift[index].TargetType.ToString();
                ITEM_MAP item = DataContainer<string, ITEM_MAP>.Instance.Items[id];
                this.mSprite_Sign.spriteName = item.IconValue;
            }
        }

        public void SetPlayerFightPoint(){ }

        public void SetPlayerDiamond() { }

        public void SetPlayerGold() { }

        public void RefreshPlayerData() { }
        public void SetCountDown()
        {
            // CountDown is truncated to an int both for this test and for the label, so 12.7 shows
            // "12S" with the gray overlay, while 0.4 truncates to 0 and clears the label and hides
            // the overlay.
            if ((int)Singleton<GameDataManager>.Instance.CountDown != 0)
            {
                this.mLabelCountDown.text = string.Format("{0}{1}", (int)Singleton<GameDataManager>.Instance.CountDown, "S");
                this.mSpriteGray.gameObject.SetActive(true);
            }
            else
            {
                this.mSpriteGray.gameObject.SetActive(false);
                this.mLabelCountDown.text = string.Empty;
            }
        }

        #region flag

        /// <summary>
        /// Stays true until the first OnShow finishes, which keeps newbie course 101 from starting
        /// on that first show.
        /// </summary>
        bool isFisrtShow = true;

        /// <summary>
        /// Starts at the 30 second threshold, so the first SetButtonGivePower tick after showing
        /// refreshes the button at once.
        /// </summary>
        float times = 30f;

        #endregion

        /// <summary>
        /// Caches every widget before anything that reads them runs. The sign button must be found
        /// before its effect child can be searched under its transform, and the mail dot sprite
        /// must be set before SetMailRedDotEnabled hides it.
        /// </summary>
        protected override bool OnOpen()
        {
            mSpriteUnlockPvp = Sprite("Sprite_UnlockPvp");
			// The PVP unlock marker starts hidden and is shown only by the UI_ShowPvpCopyPoint
			// message.
			mSpriteUnlockPvp.gameObject.SetActive(false);
            mSpriteUnlockDailycopy = Sprite("Sprite_UnLockDailycopy");
            mSpriteEquipImportant = Sprite("Sprite_EquipImportant");
            mSpriteWeaponPoint = Sprite("Sprite_WeaponPoint");
            mSpriteRolePoint = Sprite("Sprite_RolePoint");
            mSpriteEquipPoint = Sprite("Sprite_EquipPoint");
            mLabel_Chapter = Label("Label_Chapter").GetComponent<UILocalize>();
            mLabel_LevelProgress = Label("Label_LevelProgress");
            mSprite_LevelProgress = Sprite("Sprite_LevelProgress");
            mSpriteTaskPoint = Sprite("Sprite_TaskPoint");
            mLabelCountDown = Label("Label_CountDown");
            mLabel_FreeGems = Label("Label_FreeGems");
            mLabelVideoAdnum = Label("Label_VideoAdNum");
            mSpriteGray = Sprite("Sprite_Gray");
            // The gray overlay on the video ad button stays hidden until SetCountDown finds a
            // nonzero countdown.
            mSpriteGray.gameObject.SetActive(false);
            mButton_GivePower = UButton("Button_GivePower");
            // The give-power button is visible only when GivePowerInfo returns exactly 1, and the
            // same test is repeated in OnShow and on the 30 second timer.
            mButton_GivePower.gameObject.SetActive(PlayerPowerManager.Instance.GivePowerInfo() == 1);
            mSprite_RedDot_Activity = Sprite("Sprite_RedDot_Activity").gameObject;
            mButton_Sign = UButton("Button_Sign");
            mSignEffect = Helper.Find(mButton_Sign.transform, "effect_ui_libao", false).gameObject;
            mSprite_Sign = Sprite("Sprite_Sign");
            mLabel_Sign = Label("Label_Sign");
            mWidgetUpDownLoad = UWidget("Widget_UploadAndDownload");
            mButton_Download = UButton("Button_Download");
            mButton_Upload = UButton("Button_UpLoad");
            // The upload and download panel starts closed and opens only through the Button_Save
            // click.
            mWidgetUpDownLoad.gameObject.SetActive(false);
            mSpriteMailRedDot = Sprite("Sprite_RedDot");
            SetMailRedDotEnabled(false);
            
            // When the last entry of WeekSignStates is 1, the sign button is hidden and the sign
            // date is not checked at all.
            if (GameDataManager.Instance.WeekSignStates[GameDataManager.Instance.WeekSignStates.Length - 1] == 1)
            {
                this.mButton_Sign.gameObject.SetActive(false);
            }
            else
            {
                this.mButton_Sign.gameObject.SetActive(true);
                DateTime dateTimeNow = GameTimeManager.Instance.Now;
                // DateTime.Parse throws FormatException if SignDate cannot be parsed, which would
                // stop OnOpen before the progress and message setup below.
                DateTime signTimeData = DateTime.Parse(GameDataManager.Instance.SignDate);
                TimeSpan timeDif = dateTimeNow - signTimeData;



                // Signing needs at least one whole day since SignDate and an unsigned state at the
                // current index; for example, 20:00 the previous day to 08:00 today is 12 hours,
                // Days is 0, so the button shows as not signable.
                if (timeDif.Days >= 1 && GameDataManager.Instance.WeekSignStates[GameDataManager.Instance.SignIndex] == 0)
                {
                    SetSignInAward(true);
                    // SignInTimeAction is always set to the opposite of the value passed to
                    // SetSignInAward.
                    Data.Global.SignInTimeAction = false;
                }
                else
                {
                    SetSignInAward(false);
                    Data.Global.SignInTimeAction = true;
                }


            }

            // Progress and message registration come last because both use widgets cached above.
            RefreshCurProgress();
            RegisterMsg();

            return true;
        }

        void RefreshCurProgress()
        {
            // The chapter label gets its localization key from ChapterName at the chapter waiting
            // to be passed.
            mLabel_Chapter.ReSetKey(Singleton<GameDataManager>.Instance.Player.ChapterName[Singleton<GameDataManager>.Instance.WaitPassChapterIndex]);
            // The index is zero-based, so one is added to count the current level itself, and the
            // value is held in a float so the division below is not integer division.
            float currLevel = (Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex + 1);
            // For example, WaitPassLevelIDIndex 4 with MaxLevelNum 20 gives 5 / 20 = 0.25.
            float progress = currLevel / Singleton<GameDataManager>.Instance.MaxLevelNum;
            // The percentage is truncated, so 0.25 shows "25%" and 1/3 shows "33%"; the fill
            // amount below keeps the exact fraction.
            mLabel_LevelProgress.text = ((int)(progress * 100)) + "%";
            mSprite_LevelProgress.fillAmount = progress;
        }

        public void SetVideoAdNum()
        {
            // Shows today's watched count against a fixed daily cap of 10, the same cap the
            // Button_VideoAd click enforces.
            mLabelVideoAdnum.text = string.Format("{0}/{1}", Singleton<GameDataManager>.Instance.GetTodayUnityAdsCount(), 10);
        }

        void RegisterMsg()
        {
            // All seven message names go to OnMessage, and UnRegisterMsg removes the same seven
            // names when the window closes.
            Singleton<MsgManager>.Instance.Register("UI_REFRESHWNDMAIN", OnMessage);
            Singleton<MsgManager>.Instance.Register("UI_ShowEquipCopyPoint", OnMessage);


            Singleton<MsgManager>.Instance.Register("UI_ShowDiamondCopyPoint", OnMessage);

            Singleton<MsgManager>.Instance.Register("UI_ShowDailyCopyPoint", OnMessage);
            Singleton<MsgManager>.Instance.Register("UI_HideDailyCopyPoint", OnMessage);

            Singleton<MsgManager>.Instance.Register("UI_ShowPvpCopyPoint", OnMessage);
            Singleton<MsgManager>.Instance.Register("UI_HidePvpCopyPoint", OnMessage);
        }

        void UnRegisterMsg()
        {
            Singleton<MsgManager>.Instance.Unregister("UI_ShowEquipCopyPoint", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("UI_ShowDiamondCopyPoint", OnMessage);

            Singleton<MsgManager>.Instance.Unregister("UI_ShowDailyCopyPoint", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("UI_HideDailyCopyPoint", OnMessage);

            Singleton<MsgManager>.Instance.Unregister("UI_ShowPvpCopyPoint", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("UI_HidePvpCopyPoint", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("UI_REFRESHWNDMAIN", OnMessage);
        }

        void OnMessage(Message msg)
        {
            // Names not listed fall to the default and are ignored.
            switch (msg.Name)
            {
                // The equip, diamond and daily copy messages all show the same daily copy marker;
                // only UI_HideDailyCopyPoint hides it again.
                case "UI_ShowEquipCopyPoint":
                case "UI_ShowDiamondCopyPoint":
                case "UI_ShowDailyCopyPoint":
                    this.mSpriteUnlockDailycopy.gameObject.SetActive(true); break;

                case "UI_HideDailyCopyPoint":
                    this.mSpriteUnlockDailycopy.gameObject.SetActive(false); break;

                case "UI_ShowPvpCopyPoint":
                    this.mSpriteUnlockPvp.gameObject.SetActive(true); break;
				case "UI_HidePvpCopyPoint":
					this.mSpriteUnlockPvp.gameObject.SetActive(false); break;
                    
                case "UI_REFRESHWNDMAIN":
                    // Recomputes the chapter label and progress bar from the current game data.
                    RefreshCurProgress(); break;


                default: break;
            }
        }

        protected override bool OnClose()
        {
            // Unsubscribes before the base close so no message handler runs against a closed
            // window.
            UnRegisterMsg();
            return base.OnClose();
        }

        protected override bool OnShow()
        {
            // The save panel is closed again on every show, whatever state it was left in.
            this.mWidgetUpDownLoad.gameObject.SetActive(false);

            // Newbie course steps are checked only while the course flag is below 2301.
            if (Singleton<GameDataManager>.Instance.NewbieCourseFlagData < 2301)
            {
                // Course 101 is skipped on the very first show, because isFisrtShow becomes false
                // only at the end of this method.
                if (!isFisrtShow)
                {
                    if (NewbieCourseManager.Instance.NewbieCourseIsCanExecute_101)
                    {
                        NewbieCourseManager.Instance.ExecuteCourseByID(101);
                    }
                }

                if (NewbieCourseManager.Instance.NewbieCourseIsCanExecute_201)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(201);
                }

                // Each if/else group starts at most one course. Here, at level index 1 with flag
                // 201, course 221 runs and the check for 401 is skipped.
                if (Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex == 1 && Singleton<GameDataManager>.Instance.NewbieCourseFlagData == 201)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(221);
                }
                else if (NewbieCourseManager.Instance.NewbieCourseIsCanExecute_401)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(401);
                }

                // Same pattern as above: at level index 2 with flag 401, course 421 runs instead
                // of the check for 801.
                if (Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex == 2 && Singleton<GameDataManager>.Instance.NewbieCourseFlagData == 401)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(421);
                }
                else if (NewbieCourseManager.Instance.NewbieCourseIsCanExecute_801)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(801);
                }

                // At level index 5 with flag 801, course 821 runs; otherwise only the first
                // available course in the chain below is started.
                if (Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex == 5 && Singleton<GameDataManager>.Instance.NewbieCourseFlagData == 801)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(821);
                }
                else if (NewbieCourseManager.Instance.NewbieCourseIsCanExecute_901)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(901);
                }
                else if(NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1201)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(1201);
                }
                else if (NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1401)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(1401);
                }
                else if (NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1501)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(1501);
                }
                else if (NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1601)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(1601);
                }
                else if (NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1701)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(1701);
                }
                else if (NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1801)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(1801);
                }
                else if (NewbieCourseManager.Instance.NewbieCourseIsCanExecute_1901)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(1901);
                }
                else if (NewbieCourseManager.Instance.NewbieCourseIsCanExecute_2101)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(2101);
                }
                else if (NewbieCourseManager.Instance.NewbieCourseIsCanExecute_2121)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(2121);
                }
                else if (NewbieCourseManager.Instance.NewbieCourseIsCanExecute_2123)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(2123);
                }
                else if (NewbieCourseManager.Instance.NewbieCourseIsCanExecute_2201)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(2201);
                }
                else if (NewbieCourseManager.Instance.NewbieCourseIsCanExecute_2301)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(2301);
                }
            }

            // Asks, through the message system, for the role to be shown each time this window
            // appears.
            Message msg = new Message("UI_ShowRole");
            Singleton<MsgManager>.Instance.SendMessage(msg);

            mButton_GivePower.gameObject.SetActive(PlayerPowerManager.Instance.GivePowerInfo() == 1);
            // Removing the handler before adding it keeps a single subscription even if OnShow
            // runs twice without an OnHide in between.
            GameTimeManager.Instance.DoDeltaTimeUpdate -= SetButtonGivePower;
            GameTimeManager.Instance.DoDeltaTimeUpdate += SetButtonGivePower;
            Reset_RedDot_Activity();
            SetVideoAdNum();
            isFisrtShow = false;
            return base.OnShow();
        }

        /// <summary>
        /// The give-power check is evaluated first and short-circuits, so the month-sign check runs
        /// only when there is nothing to claim for give-power. The dot is set only when the window
        /// is loaded, and the result is returned either way, so callers can use it while the window
        /// is closed.
        /// </summary>
        public static bool Reset_RedDot_Activity()
        {
            bool isActive = false;

            isActive = WndActivity.Reset_RedDot_GivePower() || WndActivity.Reset_RedDot_MonthSign();

            if(WndMain.Exist)
            {
                Instance.mSprite_RedDot_Activity.SetActive(isActive);
            }

            return isActive;
        }

        protected override bool OnHide()
        {
            // The 30 second give-power check runs only while the window is shown.
            GameTimeManager.Instance.DoDeltaTimeUpdate -= SetButtonGivePower;
            return base.OnHide();
        }

        /// <summary>
        /// 按钮事件
        /// </summary>
        /// <param name="go"></param>
        protected override void OnClicked(GameObject go)
        {
            // Every click plays the button sound, even for names that match no case below.
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", AudioType.UISE);
            // Dispatch is by the clicked GameObject's name; most cases hide this window before
            // showing the target window.
            switch (go.name)
            {
                case "Button_ChristmasCopy":
                    Hide();
                    ClickDailyCopy(EDailyCopyType.SpecialTask);
                    break;
                case "Button_MasStore":
                    {
                        // Opens the store on its special goods tab without hiding this window.
                        Window<WndDiamondGoldStore>.Instance.SetShowType(EStoreGoodsType.Special);
                    }
                    break;
                case "Button_MasEvent":
                    {
                        Hide();
                        ClickActivity();
                    }
                    break;

                case "Button_Mail":
                    {
                        // The window is hidden and the mail window opened only inside the callback
                        // that runs after the local server login request.
                        Singleton<AccountDataManager>.Instance.RequestLoginLocalServer(() =>
                        {
                            Hide();
                            Window<WndMail>.Instance.Open(true);
                        });
                    }
                    break;

                case "Button_Advertisement":
                    Window<WndGameRecommendation>.Instance.OpenAndShow();
                    break;

                case "Button_PvpResMain":
                    {
                        // Success goes to GetPVPResRankDataSuccesed; no handler is passed for the
                        // failure case.
                        Singleton<AccountDataManager>.Instance.RequestPVPResRankData(GetPVPResRankDataSuccesed, null);
                    }
                    break;

                case "Button_Download":
                    OnDownloadClick();
                    break;

                case "Button_UpLoad":
                    OnUploadClick();
                    break;

                case "Button_SaveClose":
                    // Only closes the save panel; the download and upload buttons keep whatever
                    // enabled state they had.
                    this.mWidgetUpDownLoad.gameObject.SetActive(false);
                    break;

                case "Button_Sign":
                    Window<WndSign>.Instance.Open(true);
                    break;

                case "Button_Reset":
                    // Only sets the Reset flag on the game data; nothing else happens here.
                    Singleton<GameDataManager>.Instance.Reset = true;
                    break;

                case "Button_Testequip":
                    Singleton<GameDataManager>.Instance.TestEquip();
                    break;

                case "Button_Weapon":
                    Hide();
                    WndWeapon.Instance.OpenAndShow();
                    break;

                case "Button_Role":
                    Hide();
                    Window<WndRole>.Instance.Open(true);
                    break;

                case "Button_Level":
                    UIHelper.ActionModelArcBall(false);
                    Hide();
                    // The model arc-ball control is turned off before leaving for the level
                    // window, as for Task and Pvp.
                    Window<WndLevel>.Instance.Show();
                    break;

                case "Button_Equip":
                    Hide();
                    // Reuses the backpack window when it is already loaded, and opens it
                    // otherwise.
                    if (WndBackpackMain.Exist)
                    {
                        WndBackpackMain.Instance.Show();
                    }
                    else
                    {
                        WndBackpackMain.Instance.Open(true);
                    }
                    break;

                case "Button_DailyCopy":
                    Hide();
                    ClickDailyCopy(EDailyCopyType.NoramlTask);
                    break;

                case "Button_Task":
                    UIHelper.ActionModelArcBall(false);
                    Hide();
                    Window<WndTask>.Instance.OpenAndShow();
                    break;

                case "Button_Pvp":
                    UIHelper.ActionModelArcBall(false);
                    Hide();
                    WndPvpMain.Instance.Open(true);

                    break;

                case "Button_Activity":
                    Hide();
                    ClickActivity();
                    break;

                case "Button_Set":
                    Instance.Hide();
                    Window<WndSetting>.Instance.OpenAndShow();
                    // Init is called after the settings window is opened and shown.
                    Window<WndSetting>.Instance.Init();
                    break;

                case "Button_GivePower":
                    {
                        Hide();

                        Window<WndActivity>.Instance.Open(true);
                        // Opens the activity window with its give-power entry selected, the same
                        // destination Button_GivePower reaches through the activity list.
                        Window<WndActivity>.Instance.SelectItemByName("Button_Activity_GivePower");
                    }
                    break;

                case "Button_FbShare":
                    // With no network the share is replaced by a prompt and the case ends early.
                    // An existing prompt box is set up and then shown; a missing one is opened
                    // first and then set up. Both of its buttons only hide it.
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        if (Window<WndPromptBox>.Exist)
                        {
                            Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1140024"), () => { Window<WndPromptBox>.Instance.Hide(); }, () => { Window<WndPromptBox>.Instance.Hide(); }, "确定");
                            Window<WndPromptBox>.Instance.Show();
                        }
                        else
                        {
                            Window<WndPromptBox>.Instance.Open(true);
                            Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1140024"), () => { Window<WndPromptBox>.Instance.Hide(); }, () => { Window<WndPromptBox>.Instance.Hide(); }, "确定");
                        }
                        break;
                    }
                    var data = new FBControlManager.ShareData
                    {
                        ContentUrl = "https://share.example/app",
                        ContentTitle = "Guns X Zombies 2 worldwar",
                        ContentDescription = "This is a good game.",
                        FbCallBack = FaceBookShareCallback,
                        ShareType = FBControlManager.EFBShareType.Share_Link,
                    };
                    // The result of the share comes back in FaceBookShareCallback.
                    Singleton<FBControlManager>.Instance.ShareToFacebook(data);
                    break;


                case "Button_Save":
                    // Re-enables both buttons, since confirming a download disables them until
                    // LoadDataSuccess runs.
                    this.mButton_Download.isEnabled = true;
                    this.mButton_Upload.isEnabled = true;
                    this.mWidgetUpDownLoad.gameObject.SetActive(true);
                    break;

                case "Button_FbLogin":
                    // The SDK is initialized before each login attempt; the result goes to
                    // fblogincallback.
                    Singleton<FBControlManager>.Instance.InitFB();
                    Singleton<FBControlManager>.Instance.LoginIn(fblogincallback);
                    break;

                case "Button_VideoAd":
                    // Checks run in order: no network, the daily cap of 10 reached, a running
                    // countdown, then ad availability. Only a click that passes all four shows an
                    // ad, and each failure shows a prompt with its own localized text.
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        if (Window<WndPromptBox>.Exist)
                        {
                            Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1020015"), () => { Window<WndPromptBox>.Instance.Hide(); }, () => { Window<WndPromptBox>.Instance.Hide(); }, "确定");
                            Window<WndPromptBox>.Instance.Show();
                        }
                        else
                        {
                            Window<WndPromptBox>.Instance.Open(true);
                            Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1020015"), () => { Window<WndPromptBox>.Instance.Hide(); }, () => { Window<WndPromptBox>.Instance.Hide(); }, "确定");
                        }
                        break;
                    }
                    if (Singleton<GameDataManager>.Instance.GetTodayUnityAdsCount() >= 10)
                    {
                        if (Window<WndPromptBox>.Exist)
                        {
                            Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1020013"), () => { Window<WndPromptBox>.Instance.Hide(); }, () => { Window<WndPromptBox>.Instance.Hide(); }, "确定");
                            Window<WndPromptBox>.Instance.Show();
                        }
                        else
                        {
                            Window<WndPromptBox>.Instance.Open(true);
                            Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1020013"), () => { Window<WndPromptBox>.Instance.Hide(); }, () => { Window<WndPromptBox>.Instance.Hide(); }, "确定");
                        }
                    }
                    else if (Singleton<GameDataManager>.Instance.CountDown != 0.0f)
                    {
                        if (Window<WndPromptBox>.Exist)
                        {
                            Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1020014"), () => { Window<WndPromptBox>.Instance.Hide(); }, () => { Window<WndPromptBox>.Instance.Hide(); }, "确定");
                            Window<WndPromptBox>.Instance.Show();
                        }
                        else
                        {
                            Window<WndPromptBox>.Instance.Open(true);
                            Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1020014"), () => { Window<WndPromptBox>.Instance.Hide(); }, () => { Window<WndPromptBox>.Instance.Hide(); }, "确定");
                        }
                    }
                    else
                    {
                        // Refreshes the countdown label and overlay before the ad shows.
                        SetCountDown();
                        // Sets the static zone id before the availability check and the show call.
                        Ads.UnityAdsManager.zoneId = "rewardedVideo";
                        Ads.UnityAdsManager ins = Ads.AdsManager.Instance as Ads.UnityAdsManager;
                        if (ins.CanShow == true)
                        {
                            // Rewards, the cooldown and the daily count are handled in
                            // UnityAdsCallback, not here.
                            Ads.AdsManager.Instance.ShowAdPlacement(UnityAdsCallback);
                        }
                        else
                        {
                            if (Window<WndPromptBox>.Exist)
                            {
                                Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1020015"), () => { Window<WndPromptBox>.Instance.Hide(); }, () => { Window<WndPromptBox>.Instance.Hide(); }, "确定");
                                Window<WndPromptBox>.Instance.Show();
                            }
                            else
                            {
                                Window<WndPromptBox>.Instance.Open(true);
                                Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1020015"), () => { Window<WndPromptBox>.Instance.Hide(); }, () => { Window<WndPromptBox>.Instance.Hide(); }, "确定");
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 查询PVP资源赛数据回来
        /// </summary>
        private void GetPVPResRankDataSuccesed(PB.HC_JOIN_RES msg)
        {
            // The game manager is reset and the state switched before the received rank data is
            // stored for the PVP resource main state.
            GameManager.Instance.Reset();
            Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_PvpResMainState);
            Singleton<PvpResMainManager>.Instance.SelfRankData = msg;
        }

        #region eg copy
        private void fblogincallback(Facebook.Unity.ILoginResult result)
        {
            // A login with no error goes on to request the user's first and last name, email and
            // picture; an error is only logged.
            if (result.Error == null)
            {
                Singleton<FBControlManager>.Instance.Api("me/?fields=first_name,last_name,email,picture", Facebook.Unity.HttpMethod.GET, getNameCallback, new Dictionary<string, string>());
            }
            else
            {
                Debug.LogError(result.Error);
            }
        }

        private void getNameCallback(Facebook.Unity.IResult result)
        {
            // Reads only the first_name entry of the returned fields and writes it to the log.
            Debug.LogError(result.ResultDictionary["first_name"].ToString());
        }

        void PromptBoxAction()
        {
            Window<WndPromptBox>.Instance.Hide();
        }

        /// <summary>
        /// Opens the shared prompt box if it is not loaded, then sets its text and shows it; both
        /// of its buttons just hide it.
        /// </summary>
        void OpenPromptBox(string title, string text)
        {
            if (!Window<WndPromptBox>.Exist)
            {
                Window<WndPromptBox>.Instance.Open(true);
            }
            Window<WndPromptBox>.Instance.SettingPanel(title, text, () => PromptBoxAction(), () => PromptBoxAction(), "确定");
            Window<WndPromptBox>.Instance.Show();
        }

        /// <summary>
        /// These three methods are the failure, unusual and success callbacks for UploadGameData,
        /// each showing its own localized message.
        /// </summary>
        private void SetPlayerDataFaild()
        {
            OpenPromptBox(string.Empty, Localization.Get("1000054"));
        }

        private void SetPlayerDataUnusual()
        {
            OpenPromptBox(string.Empty, Localization.Get("1000055"));
        }

        private void SetPlayerDataSuccessed()
        {
            OpenPromptBox(string.Empty, Localization.Get("1000056"));
        }

        private void LoadDataSuccess(PB.HC_GET_PLAYER_DATA obj)
        {
            // Local data is reset from the downloaded data first, so the messages below carry the
            // new current role and weapon IDs.
            Singleton<GameDataManager>.Instance.ResetLocalData();
            this.mButton_Download.isEnabled = true;
            this.mButton_Upload.isEnabled = true;
            // Other views are told to refresh, and the role model is told to switch to the current
            // role and weapon.
            Message resMsg = new Message("RefreshWndMenu");
            Singleton<MsgManager>.Instance.PostMessage(resMsg);
            Message msg = new Message("UI_ChangeRole");
            msg.AddArg("ID", Singleton<GameDataManager>.Instance.CurRoleID);
            msg.AddArg("WeaponID", Singleton<GameDataManager>.Instance.CurWeaponID);
            Singleton<MsgManager>.Instance.PostMessage(msg);

        }

        void OnDownloadClick()
        {
            // Only the confirm action disables both buttons, so a second download cannot start
            // until LoadDataSuccess or Button_Save enables them again. It hides the prompt, logs
            // in to the local server, and only then loads the game data.
            System.Action OnButtonClick1 = () =>
            {
                this.mButton_Download.isEnabled = false;
                this.mButton_Upload.isEnabled = false;
                Window<WndPromptBox>.Instance.Hide();
                Singleton<AccountDataManager>.Instance.RequestLoginLocalServer(() =>
                {
                    Singleton<AccountDataManagerHelper>.Instance.LoadGameData(LoadDataSuccess);
                });
            };
            if (!Window<WndPromptBox>.Exist)
            {
                Window<WndPromptBox>.Instance.Open(true);
            }
            // Confirm starts the download; the other two actions, including cancel, only hide the
            // prompt.
            Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000057"), OnButtonClick1, () => PromptBoxAction(), () => PromptBoxAction(), "确定", "取消");
            Window<WndPromptBox>.Instance.Show();
        }

        void OnUploadClick()
        {
            // Unlike download, confirming an upload leaves the buttons enabled. The upload runs
            // after the local server login, and its outcome is shown by one of the three
            // SetPlayerData prompts.
            System.Action OnButtonClick1 = () =>
            {
                Window<WndPromptBox>.Instance.Hide();
                Singleton<AccountDataManager>.Instance.RequestLoginLocalServer(() =>
                {
                    Singleton<AccountDataManagerHelper>.Instance.UploadGameData(SetPlayerDataSuccessed, SetPlayerDataUnusual, SetPlayerDataFaild);
                });
            };
            if (!Window<WndPromptBox>.Exist)
            {
                Window<WndPromptBox>.Instance.Open(true);
            }
            Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000063"), OnButtonClick1, () => PromptBoxAction(), () => PromptBoxAction(), "确定", "取消");
            Window<WndPromptBox>.Instance.Show();
        }

        private void FaceBookShareCallback(Facebook.Unity.IResult result)
        {
            string label = "";
            string msg = "";

            // A null result stops the callback before any field is read.
            if (result == null)
            {
                msg = "Null Response\n";
                return;
            }

            // Results are ranked by precedence: error text first, then cancelled, then a nonempty
            // raw result as success, otherwise an empty response.
            if (!string.IsNullOrEmpty(result.Error))
            {
                label = "Error - Check log for details";
                msg = "Error Response:\n" + result.Error;
            }
            else if (result.Cancelled)
            {
                label = "Cancelled - Check log for details";
                msg = "Cancelled Response:\n" + result.RawResult;
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                label = "Success - Check log for details";
                msg = "Success Response:\n" + result.RawResult;
            }
            else
            {
                msg = "Empty Response\n";
            }
        }

        private void UnityAdsCallback(UnityEngine.Advertisements.ShowResult ret)
        {
            // Failed and Skipped give no reward, start no cooldown and do not use up a daily view.
            switch (ret)
            {
                case UnityEngine.Advertisements.ShowResult.Failed:
                    break;
                case UnityEngine.Advertisements.ShowResult.Skipped:
                    break;
                case UnityEngine.Advertisements.ShowResult.Finished:
                    Singleton<GameDataManager>.Instance.UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_WatchAdvertisement, 1);
                    // Starts a 40 second cooldown. SetCountDown shows it, and Button_VideoAd
                    // refuses new ads while it is nonzero.
                    Singleton<GameDataManager>.Instance.CountDown = 40f;
                    {
                        uint tmp = 2;
                        // Grants 2 diamonds and pushes a matching reward popup entry with count 2.
                        Singleton<GameDataManager>.Instance.AddDiamond(2);
                        Window<WndGetGoods>.Instance.Push(new List<string>() { "2" }, new List<int>() { (int)tmp }, false);
                    }
                    int todayVideoAdNum = Singleton<GameDataManager>.Instance.GetTodayUnityAdsCount();
                    // Increments today's view count; after 10 finished ads the click handler
                    // refuses further views for the day.
                    Singleton<GameDataManager>.Instance.SetTodayUnityAdsCount(todayVideoAdNum + 1);// 视频广告次数+1

                    // Updates the count label to the new total, for example "4/10" after the
                    // fourth finished ad.
                    SetVideoAdNum();
                    break;
                default:
                    break;
            }

        }

        void ClickActivity()
        {
            Window<WndActivity>.Instance.Open(true);
        }

        void ClickDailyCopy(EDailyCopyType copytype = EDailyCopyType.NoramlTask)
        {
            // Opens the daily copy window on the given tab; the normal task tab is the default.
            Window<WndDailyCopy>.Instance.Show(copytype);
        }
        #endregion

        public void OpenSecondLvWnd(string buttonName)
        {
            // Mirrors the Button_Level and Button_Pvp click cases for callers outside this window;
            // any other name does nothing.
            switch (buttonName)
            {
                case "WndLevel":
                    UIHelper.ActionModelArcBall(false);
                    Hide();
                    Window<WndLevel>.Instance.Show();
                    break;
                case "WndPvpMain":
                    UIHelper.ActionModelArcBall(false);
                    Hide();
                    WndPvpMain.Instance.Open(true);
                    break;
            }
        }

        #region Task Day,Mail and HB(HuoDong)
        public void SetMailRedDotEnabled(bool enabled)
        {
            // The null check allows the method to be called before OnOpen has looked up the
            // sprite.
            if (mSpriteMailRedDot != null)
            {
                mSpriteMailRedDot.gameObject.SetActive(enabled);
            }
        }

        public void ShowTaskPoint()
        {
            // Growth tasks are checked only when no daily task reward can be claimed, and either
            // one lights the task dot.
            bool isHasRewarded = WndTask.HaveCanGetDailyTask;
            if (!isHasRewarded)
            {
                isHasRewarded = WndTask.HaveCanGetGrowUpTask;
            }
            mSpriteTaskPoint.gameObject.SetActive(isHasRewarded);
        }
        /// <summary>
        /// 显示橙色装备可合成红点
        /// </summary>
        public void ShowEquipPoint()
        {
            // The important-equipment marker is always hidden here, whatever the outcome.
            this.mSpriteEquipImportant.gameObject.SetActive(false);
            // The equipment dot shows for new equipment or a new chip, and falls back to the suit
            // handbook's claimable check only when neither is set.
            bool isShow = GameDataManager.Instance.GetNewEquipment || GameDataManager.Instance.GetNewChip;
            if (!isShow)
            {
                isShow = WndEquipSuitHandbook.HaveCanGetEquipSuit;
            }
            mSpriteEquipPoint.gameObject.SetActive(isShow);
        }

        public void ShowRolePoint()
        {
            bool isShow = false;
            // Stops at the first role with a new-role mark. With no roles the loop never runs and
            // the dot stays hidden.
            foreach (string i in GameDataManager.Instance.RoleIDs)
            {
                isShow = GameDataManager.Instance.GetNewRoleOrWeaponMark(GameDataManager.NewMarkType.NewRole, i);

                if (isShow)
                {
                    break;
                }
            }
            this.mSpriteRolePoint.gameObject.SetActive(isShow);
        }

        public void ShowWeaponPoint()
        {
            bool isShow = false;
            // The weapon dot shows if any entry equals 1; with an empty collection it stays
            // hidden.
            foreach (int _i in GameDataManager.Instance.WeaponIsNewUnLock)
            {
                isShow = _i.Equals(1);

                if (isShow)
                {
                    break;
                }
            }
            this.mSpriteWeaponPoint.gameObject.SetActive(isShow);
        }
        #endregion

        void SetButtonGivePower(float deltaTime)
        {
            // Elapsed time accumulates across frames, and subtracting 30 keeps the remainder:
            // 29.98 plus 0.05 gives 30.03, refreshes the button, and leaves 0.03.
            times += deltaTime;
            if (times >= 30f)
            {
                times -= 30f;
                mButton_GivePower.gameObject.SetActive(PlayerPowerManager.Instance.GivePowerInfo() == 1);
            }
        }
    }
}
