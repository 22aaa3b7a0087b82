/*
 * Runs the account screen, which has three tabs switching between player info, data and
 * achievement sub-windows, four buttons that change the weapon shown on the role model, and a
 * player name label. OnOpen fetches widgets and opens the sub-windows, Init enables the weapon
 * buttons and selects the first tab, and OnClose closes the sub-windows and drops the message
 * subscription. Weapon and role display changes go out as MsgManager messages rather than direct
 * calls. mCurSecondaryWnd and mCurSelWndButton track the visible tab, so SelectSecondaryWnd can
 * hide the old tab before showing the new one.
 */
namespace BeldeVia {

    using UnityEngine;

    public class WndAccount : WindowT
    {
        /// <summary>
        /// Values line up with the tab button indices 0 to 2 used by SelectSecondaryWnd and with
        /// the entries of IconPrefixs.
        /// </summary>
        public enum ESecondaryWndType
        {
            ESW_PlayerInfo = 0,//玩家个人信息
            ESW_Data,//数据统计
            ESW_Achievement,//玩家成就
        }

        /// <summary>
        /// One prefix per tab, in tab order. SecondaryWndButton appends 1 or 2 to form the icon
        /// sprite name for the normal or selected look.
        /// </summary>
        public static readonly string[] IconPrefixs = new string[] { "ui_common_tb_jsxq_", "ui_common_tb_sj_", "ui_common_tb_cj_" };

        private SecondaryWndButton[] mSecondaryWndButtons = new SecondaryWndButton[3];

        private static WndAccount mInstance;

        private ESecondaryWndType mCurSecondaryWnd;

        private UILabel mLabel_AccountName;
        
        private UIButton mButton_RemoteWeapon;
        private UIButton mButton_SpeedWeapon;
        private UIButton mButton_ScopeWeapon;
        private UIButton mButton_NearWeapon;
        private UISprite mSprite_RemoteWeapon;
        private UISprite mSprite_SpeedWeapon;
        private UISprite mSprite_ScopeWeapon;
        private UISprite mSprite_NearWeapon;
        /// <summary>
        /// The highlight sprite currently shown among the four weapon buttons. Init sets it and
        /// SwitchShowWeapon swaps it.
        /// </summary>
        private UISprite mCurSelWeapon;
        
        private UISprite mSpriteAchievementPoint;

        private string mCurShowWeaponID;//记住展示界面上的枪械信息，以便于 在配置界面时候可以返回 并且 显示正确的配置数据

        /// <summary>
        /// Tab button now in the selected look. It is null after SelectSecondaryWnd is called with
        /// an out-of-range index.
        /// </summary>
        private SecondaryWndButton mCurSelWndButton;

        private UITexture mTexture_WeaponShowSwitch;

        private TweenPosition mTweenPosition;

        public WndAccount() { }

        public override string PrefabName { get { return "WndAccount"; } }

        public static bool isShowWndMain = false;

        /// <summary>
        /// Created lazily on first access and registered as msInstance. SetInstanceNull clears it,
        /// so the next access builds a fresh window object.
        /// </summary>
        public static WndAccount Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new WndAccount();
                    mInstance.msInstance = mInstance;
                }
                return mInstance;
            }
        }

        /// <summary>
        /// True only when an instance exists and its GameObject has been created. Reading it never
        /// creates an instance, unlike Instance.
        /// </summary>
        public static bool Exist
        {
            get
            {
                return mInstance != null && mInstance.WndObject != null;
            }
        }
        /// <summary>
        /// 设置新手引导的Instance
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

        public ESecondaryWndType CurSecondaryWnd { get { return mCurSecondaryWnd; } }

        public string CurShowWeaponID { get { return mCurShowWeaponID; } }

        public GameObject WeaponShowSwitch { get { return mTexture_WeaponShowSwitch.gameObject; } }

        protected override bool OnOpen()
        {
            mButton_RemoteWeapon = UButton("Button_RemoteWeapon");
            mButton_SpeedWeapon = UButton("Button_SpeedWeapon");
            mButton_ScopeWeapon = UButton("Button_ScopeWeapon");
            mButton_NearWeapon = UButton("Button_NearWeapon");
            mSprite_RemoteWeapon = Sprite("Sprite_RemoteWeapon");
            mSprite_SpeedWeapon = Sprite("Sprite_SpeedWeapon");
            mSprite_ScopeWeapon = Sprite("Sprite_ScopeWeapon");
            mSprite_NearWeapon = Sprite("Sprite_NearWeapon");
            mSpriteAchievementPoint = Sprite("Sprite_AchievementPoint");

            // Widget names carry the tab index, so button i, its highlight, title, icon and
            // IconPrefixs[i] all belong to the same tab.
            for (int i = 0; i < mSecondaryWndButtons.Length; i++)
            {
                mSecondaryWndButtons[i] = new SecondaryWndButton(Button("Button_WeaponType_" + i), Sprite("Sprite_WeaponType_Selected_" + i), Label("Label_WeaponType_Title_" + i), Sprite("Sprite_WeaponType_Icon_" + i), IconPrefixs[i]);
            }

            mCurSelWndButton = null;

            mTexture_WeaponShowSwitch = GetUITexture("Texture_WeaponShowSwitch");
            mTweenPosition = UWidget("Widget_Left").GetComponent<TweenPosition>();

            // The three sub-windows are opened here with Open(false), then shown and hidden by tab
            // switches. OnClose closes each of them again.
            Window<WndAccountPlayerInfo>.Instance.Open(false);
            Window<WndAccountData>.Instance.Open(false);
            WndAccountAchievement.Instance.Open(false);

            mLabel_AccountName = Label("Label_AccountName");
            UpdatePlayerName();
            // Paired with the Unregister in OnClose; the name label refreshes each time
            // RefreshPlayerName is sent.
            Singleton<MsgManager>.Instance.Register("RefreshPlayerName", OnMessage);
            return true;
        }

        protected override bool OnShow()
        {
            Message gmsg = new Message("UI_ShowRole");
            Singleton<MsgManager>.Instance.SendMessage(gmsg);

            // While NewbieCourseIsCanExecute_601 is true the slide-in tween is disabled. Otherwise
            // it is rewound and replayed every time the window is shown.
            if (NewbieCourseManager.Instance.NewbieCourseIsCanExecute_601)
            {
                mTweenPosition.enabled = false;
            }
            else
            {
                mTweenPosition.ResetToBeginning();
                mTweenPosition.enabled = true;
            }

            return base.OnShow();
        }
        protected override bool OnClose()
        {
            Singleton<MsgManager>.Instance.Unregister("RefreshPlayerName", OnMessage);
            Window<WndAccountPlayerInfo>.Instance.Close();
            Window<WndAccountData>.Instance.Close();
            WndAccountAchievement.Instance.Close();

            // Unlike the three sub-windows, the military window is not opened in OnOpen, so it is
            // closed only when Exist reports one.
            if (Window<WndAccountMilitary>.Exist)
            {
                Window<WndAccountMilitary>.Instance.Close();
            }

            return true;
        }

        public void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                case "RefreshPlayerName":
                    {
                        UpdatePlayerName();
                        break;
                    }
            }

        }

        public void UpdatePlayerName()
        {
            this.mLabel_AccountName.text = Singleton<GameDataManager>.Instance.PlayerName;
        }

        protected override bool OnHide()
        {
            // Mirrors OnShow: the role model and all three sub-windows are hidden, whichever tab
            // was active.
            Message gmsg = new Message("UI_HideRole");
            Singleton<MsgManager>.Instance.SendMessage(gmsg);

            Window<WndAccountPlayerInfo>.Instance.Hide();
            Window<WndAccountData>.Instance.Hide();
            WndAccountAchievement.Instance.Hide();

            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                // Hides this window, then shows WndMain only when the UI manager's
                // CurrentShowWindowObj list is empty.
                case "Button_Return":
                    {
                        Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", AudioType.UI);
                        Hide();
                        Singleton<UIManager>.Instance.SetCurrentShowWindowObj(true);
                        if (Singleton<UIManager>.Instance.CurrentShowWindowObj.Count == 0)
                        {
                            WndMain.Instance.Show();
                        }
                        break;
                    }
                // Each weapon button shows the weapon in its slot in GameDataManager. The remote
                // button uses CurSnipeWeapon, and the speed, scope and near buttons use their
                // namesakes.
                case "Button_SpeedWeapon":
                    {
                        SwitchShowWeapon(Singleton<GameDataManager>.Instance.CurSpeedWeapon.ResID, mSprite_SpeedWeapon);
                        Singleton<AudioManager>.Instance.Play("Audio_Player_SwitchWeapon", AudioType.UI);
                        break;
                    }
                case "Button_ScopeWeapon":
                    {
                        SwitchShowWeapon(Singleton<GameDataManager>.Instance.CurScopeWeapon.ResID, mSprite_ScopeWeapon);
                        Singleton<AudioManager>.Instance.Play("Audio_Player_SwitchWeapon", AudioType.UI);
                        break;
                    }
                case "Button_RemoteWeapon":
                    {
                        SwitchShowWeapon(Singleton<GameDataManager>.Instance.CurSnipeWeapon.ResID, mSprite_RemoteWeapon);
                        Singleton<AudioManager>.Instance.Play("Audio_Player_SwitchWeapon", AudioType.UI);
                        break;
                    }
                case "Button_NearWeapon":
                    {
                        SwitchShowWeapon(Singleton<GameDataManager>.Instance.CurNearWeapon.ResID, mSprite_NearWeapon);
                        Singleton<AudioManager>.Instance.Play("Audio_Player_SwitchWeapon", AudioType.UI);
                        break;
                    }
                // Tab buttons 0 to 2 map directly onto SelectSecondaryWnd indices.
                case "Button_WeaponType_0":
                    {
                        SelectSecondaryWnd(0);
                        Singleton<AudioManager>.Instance.Play("Audio_Button_True", AudioType.UI);
                        break;
                    }
                case "Button_WeaponType_1":
                    {
                        SelectSecondaryWnd(1);
                        Singleton<AudioManager>.Instance.Play("Audio_Button_True", AudioType.UI);
                        break;
                    }
                case "Button_WeaponType_2":
                    {
                        SelectSecondaryWnd(2);
                        Singleton<AudioManager>.Instance.Play("Audio_Button_True", AudioType.UI);
                        break;
                    }
                case "Button_AmendName":  //修改昵称
                    {
                        Window<WndResetName>.Instance.Open(true);
                        Singleton<AudioManager>.Instance.Play("Audio_Button_True", AudioType.UI);
                        break;
                    }
            }
        }
        /// <summary>
        /// Records the id for CurShowWeaponID and sends UI_ChangeWeapon with the id under the key
        /// ID. When a button sprite is given, the highlight also moves from mCurSelWeapon to that
        /// sprite, so Init must have set mCurSelWeapon first. Without sbutton, only the id and the
        /// message change.
        /// </summary>
        private void SwitchShowWeapon(string id, UISprite sbutton = null)
        {
            mCurShowWeaponID = id;
            Message msgchangeweapon = new Message("UI_ChangeWeapon");
            msgchangeweapon.AddArg("ID", id);
            Singleton<MsgManager>.Instance.SendMessage(msgchangeweapon);

            if (sbutton != null)
            {
                mCurSelWeapon.gameObject.SetActive(false);
                mCurSelWeapon = sbutton;
                mCurSelWeapon.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Prepares the screen on entry using widgets fetched in OnOpen, so it must run after the
        /// window is open. Weapon buttons are enabled only for non-null slots, and the highlight
        /// goes to the slot holding CurWeapon.
        /// </summary>
        public void Init()
        {
            if (Singleton<GameDataManager>.Instance.CurSpeedWeapon == null)
            {
                mButton_SpeedWeapon.isEnabled = false;
            }
            else
            {
                mButton_SpeedWeapon.isEnabled = true;
            }
            if (Singleton<GameDataManager>.Instance.CurScopeWeapon == null)
            {
                mButton_ScopeWeapon.isEnabled = false;
            }
            else
            {
                mButton_ScopeWeapon.isEnabled = true;
            }
            if (Singleton<GameDataManager>.Instance.CurSnipeWeapon == null)
            {
                mButton_RemoteWeapon.isEnabled = false;
            }
            else
            {
                mButton_RemoteWeapon.isEnabled = true;
            }
            if (Singleton<GameDataManager>.Instance.CurNearWeapon == null)
            {
                mButton_NearWeapon.isEnabled = false;
            }
            else
            {
                mButton_NearWeapon.isEnabled = true;
            }
            mSprite_RemoteWeapon.gameObject.SetActive(false);
            mSprite_SpeedWeapon.gameObject.SetActive(false);
            mSprite_ScopeWeapon.gameObject.SetActive(false);
            mSprite_NearWeapon.gameObject.SetActive(false);
            // The four checks are independent. If more than one slot holds CurWeapon, all their
            // highlights show and mCurSelWeapon ends at the last match, since near is checked
            // last.
            if (Singleton<GameDataManager>.Instance.CurSpeedWeapon == Singleton<GameDataManager>.Instance.CurWeapon)
            {
                mSprite_SpeedWeapon.gameObject.SetActive(true);
                mCurSelWeapon = mSprite_SpeedWeapon;
            }
            if (Singleton<GameDataManager>.Instance.CurScopeWeapon == Singleton<GameDataManager>.Instance.CurWeapon)
            {
                mSprite_ScopeWeapon.gameObject.SetActive(true);
                mCurSelWeapon = mSprite_ScopeWeapon;
            }
            if (Singleton<GameDataManager>.Instance.CurSnipeWeapon == Singleton<GameDataManager>.Instance.CurWeapon)
            {
                mSprite_RemoteWeapon.gameObject.SetActive(true);
                mCurSelWeapon = mSprite_RemoteWeapon;
            }
            if (Singleton<GameDataManager>.Instance.CurNearWeapon == Singleton<GameDataManager>.Instance.CurWeapon)
            {
                mSprite_NearWeapon.gameObject.SetActive(true);
                mCurSelWeapon = mSprite_NearWeapon;
            }

            // Resets every tab, then selects tab 0 and shows player info, in line with
            // mCurSecondaryWnd set below.
            for (int i = 0; i < mSecondaryWndButtons.Length; i++)
            {
                mSecondaryWndButtons[i].Select(false);
            }

            mCurSelWndButton = mSecondaryWndButtons[0];
            mCurSelWndButton.Select(true);
            Window<WndAccountPlayerInfo>.Instance.Show();

            mCurSecondaryWnd = ESecondaryWndType.ESW_PlayerInfo;

            // Starts the shown-weapon record at the equipped weapon, so CurShowWeaponID has a
            // value before any weapon button is pressed.
            mCurShowWeaponID = Singleton<GameDataManager>.Instance.CurWeapon.ResID;
        }
        /// <summary>
        /// Hides the current tab's sub-window and clears the old button, then shows the requested
        /// one. Indices 0 to 2 select player info, data or achievements. Any other index leaves the
        /// old window hidden, mCurSecondaryWnd unchanged and no tab selected.
        /// </summary>
        public void SelectSecondaryWnd(int index)
        {
            #region hide old second wnd
            switch (mCurSecondaryWnd)
            {
                case ESecondaryWndType.ESW_PlayerInfo:
                    {
                        Window<WndAccountPlayerInfo>.Instance.Hide();
                        break;
                    }
                case ESecondaryWndType.ESW_Data:
                    {
                        Window<WndAccountData>.Instance.Hide();
                        break;
                    }
                case ESecondaryWndType.ESW_Achievement:
                    {
                        WndAccountAchievement.Instance.Hide();
                        break;
                    }
            }
            #endregion
            #region restore if old button
            if (mCurSelWndButton != null)
            {
                mCurSelWndButton.Select(false);
                mCurSelWndButton = null;
            }
            #endregion
            switch (index)
            {
                case 0:
                    {
                        mCurSecondaryWnd = ESecondaryWndType.ESW_PlayerInfo;
                        mCurSelWndButton = mSecondaryWndButtons[0];
                        Window<WndAccountPlayerInfo>.Instance.Show();
                        break;
                    }
                case 1:
                    {
                        mCurSecondaryWnd = ESecondaryWndType.ESW_Data;
                        mCurSelWndButton = mSecondaryWndButtons[1];
                        Window<WndAccountData>.Instance.Show();
                        break;
                    }
                case 2:
                    {
                        mCurSecondaryWnd = ESecondaryWndType.ESW_Achievement;
                        mCurSelWndButton = mSecondaryWndButtons[2];
                        WndAccountAchievement.Instance.Show();
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            if (mCurSelWndButton != null)
            {
                mCurSelWndButton.Select(true);
            }
        }

        /// <summary>
        /// Shows the achievement red dot from the static flag that
        /// WndAccountAchievement.HaveCanGetRewardAchievement recomputes.
        /// </summary>
        public void ShowAchievementPoint()
        {
            mSpriteAchievementPoint.gameObject.SetActive(WndAccountAchievement.HaveCanGetAchievement);
            
        }
    }

    /// <summary>
    /// Holds one tab's collider, highlight sprite, title label and optional icon. The constructor
    /// hides the highlight, so every tab starts unselected.
    /// </summary>
    public class SecondaryWndButton
    {
        private BoxCollider mButton;
        private UISprite mSprite;
        private UILabel mLabel;
        private UISprite mSpriteIcon;
        private string mPrefix;
        public SecondaryWndButton(BoxCollider button, UISprite sprite, UILabel label, UISprite spriteIcon = null, string prefix = null)
        {
            mButton = button;
            mSprite = sprite;
            mLabel = label;
            mSpriteIcon = spriteIcon;
            mPrefix = prefix;
            mSprite.gameObject.SetActive(false);
        }

        /// <summary>
        /// Selecting disables the collider so the active tab can't be pressed again, shows the
        /// highlight, darkens the title and sets the icon to the prefix plus 2. Deselecting
        /// reverses each step, with a white title and the prefix plus 1. For the data tab, for
        /// example, the selected icon becomes ui_common_tb_sj_2.
        /// </summary>
        public void Select(bool sel)
        {
            if (sel)
            {
                mButton.enabled = false;
                mSprite.gameObject.SetActive(true);
                mLabel.color = new Color(0.26f, 0.24f, 0.23f);
                if (mSpriteIcon != null)
                {
                    mSpriteIcon.spriteName = mPrefix + 2;
                }
            }
            else
            {
                mButton.enabled = true;
                mSprite.gameObject.SetActive(false);
                mLabel.color = new Color(1, 1, 1);
                if (mSpriteIcon != null)
                {
                    mSpriteIcon.spriteName = mPrefix + 1;
                }
            }
        }
    }
}
