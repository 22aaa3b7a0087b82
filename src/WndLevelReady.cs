/*
 * Shows the preparation screen for the level picked in WndLevel: level texts, costs, drop preview,
 * sweep controls and four weapon-type buttons. OnOpen caches widgets, and every OnShow reloads the
 * level's Outline row and rebuilds the weapon options, auto-selection, drop items and sweep info.
 * The chosen weapon is tracked in mCurSelectOption and mCurSelectWeapon and previewed through
 * UI_ChangeWeapon messages. OnHide clears the choice and restores the equipped weapon's preview.
 * Start checks power and switches the game into play state, while sweeps deduct power and tickets
 * and show fixed drops in WndSweepResult.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BeldeVia
{
    public class WndLevelReady : WindowT
    {
        /// <summary>
        /// Format for the sweep labels: ticket cost first, tickets owned second, e.g. "1/7".
        /// </summary>
        private const string FORMATSWEEPTIMES = "{0}/{1}";
        private UILabel mLabelChapter;
        private UILabel mLabelLevelDescribe;
        private UILabel mLabelLevelContent;
        private UILabel mLabelLevelNum;
        private UISprite mSpriteLevelType;
        private UILabel mLableRecommendPWR;
        // 当前关卡数据
        private BeldeVia.Deploy.Outline data;
        private PropItem[] mPropItems;
        private int mPropIndex;
        // 文本标签
        private UILabel mLabel_LevelName;           // 关卡名
        private UILabel mLabel_LevelConsume;    // 开启消耗

        private UILabel mLabel_LevelFightPoint;  // 推荐战斗力
        private UILabel mLabel_LevelDescription; // 关卡描述
        private UILabel mLabel_LevelObject;     // 关卡目标
        private UILabel mLabel_OneSweepTimes; // 一次扫荡次数
        private UILabel mLabel_TenSweepTimes; // 十次扫荡次数
        private UILabel mLabel_SweepOneConsume; // 一次扫荡消耗
        private UILabel mLabel_SweepTenConsume; // 十次扫荡消耗
        private UILabel mLabel_LevelTypeName; // 关卡类型
        private UISprite mSprite_LevelType; // 关卡类型
        /// <summary>
        /// 武器图标切换
        /// </summary>
        public static string[] WeaponTypeIcons_Normal_1 = { "ui_dc_icon_ss_1", "ui_dc_icon_fw_1", "ui_dc_icon_jj_1", "ui_dc_icon_jz_1" };
        /// <summary>
        /// Clicked-state icons, indexed like the normal set by weapon type: 0 speed, 1 scope, 2
        /// snipe, 3 near, as WeaponSwitchOption maps them.
        /// </summary>
        public static string[] WeaponTypeIcons_Click_1 = { "ui_dc_icon_ss_2", "ui_dc_icon_fw_2", "ui_dc_icon_jj_2", "ui_dc_icon_jz_2" };
        // 武器选择按钮
        private WeaponSwitchOption mCurSelectOption = null;
        public WeaponDataEntity CurSelectWeapon { get { return mCurSelectWeapon; } }
        /// <summary>
        /// One option per weapon type; the array index equals the type number and the "#i" suffix
        /// of the button names.
        /// </summary>
        private WeaponSwitchOption[] mWeaponSwitchOption = new WeaponSwitchOption[4];

        /// <summary>
        /// Weapon of the selected option. It is equipped only when Start is pressed and reset to
        /// null in OnHide.
        /// </summary>
        private WeaponDataEntity mCurSelectWeapon = null;
        // 开始按钮
        private UIButton mButton_Start;
        // 扫荡按钮
        private UIButton mButtonSweepTenTimes;
        private UIButton mButtonSweepOneTimes;

        // 关卡奖励容器
        private UIGrid mGrid_LevelDrop;
        /// <summary>
        /// Drop preview rows for the current level. CreatLevelDropShowItems builds them only when
        /// the list is empty, so they must be destroyed before another level is shown.
        /// </summary>
        private List<ItemLevelDrop> mLevelDrops = new List<ItemLevelDrop>();

        private static WndLevelReady mInstance = null;
        /// <summary>
        /// Lazily creates the single window object and registers it with the base class through
        /// msInstance. SetInstanceNull clears it, so the next access creates a fresh window.
        /// </summary>
        public static WndLevelReady Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new WndLevelReady();
                    mInstance.msInstance = mInstance;
                }

                return mInstance;
            }
        }

        public override string PrefabName
        {
            get { return "WndLevelReady"; }
        }

        public static bool Exist
        {
            get
            {
                // True only when the instance exists and its window object has been created.
                return mInstance == null ? false : mInstance.WndObject == null ? false : true;
            }
        }

        /// <summary>
        /// 用于新手引导
        /// </summary>
        public static void NewbieCourseInit()
        {
            // Points WindowT's shared instance at this window.
            WindowT.Instance = WndLevelReady.Instance;
        }

        protected override void SetInstanceNull()
        {
            mInstance = null;
            base.SetInstanceNull();
        }

        #region 新手禁用按钮和文本替换
        public void ActiveButtons(string[] buttonNames, bool active)
        {
        }

        public void SetChapterText(string text)
        {
        }

        public void TriggerOnClick(string name)
        {
        }
        #endregion

        #region 窗口模板函数
        /// <summary>
        /// Caches widgets when the window is created. The data loaded here from Data.Global.LevelID
        /// is replaced in OnShow by the row of the level chosen in WndLevel.
        /// </summary>
        protected override bool OnOpen()
        {
            mLabel_LevelName = Label("Label_LevelName");
            mLabel_LevelConsume = Label("Label_LevelConsume");
            mLabel_LevelFightPoint = Label("Label_LevelFightPoint");
            mLabel_LevelDescription = Label("Label_LevelDescription");
            mLabel_LevelObject = Label("Label_LevelObject");
            mLabel_OneSweepTimes = Label("Label_SweepOneTimes");
            mLabel_TenSweepTimes = Label("Label_SweepTenTimes");
            mLabel_SweepTenConsume = Label("Label_LevelSweepTenConsume");
            mLabel_SweepOneConsume = Label("Label_LevelSweepOneConsume");
            mLabel_LevelTypeName = Label("Label_LevelTypeName");
            mSprite_LevelType = Sprite("Sprite_LevelType");
            data = DataContainer<string, BeldeVia.Deploy.Outline>.Instance.Items[Data.Global.LevelID.ToString()];
            for (int i = 0; i < mWeaponSwitchOption.Length; i++)
            {
                // Button and sprite names carry the option index after "#", and OnClicked matches
                // the same button names.
                mWeaponSwitchOption[i] = new WeaponSwitchOption(Button("Button_WeaponSwitch_1#" + i), Sprite("Sprite_Icon_1#" + i),
                Sprite("Sprite_Select_1#" + i), Sprite("Sprite_Lock#" + i));
            }
            mButton_Start = this.UButton("Button_Start");
            mButtonSweepTenTimes = this.UButton("Button_SweepTenTimes");
            mButtonSweepOneTimes = this.UButton("Button_SweepOneTimes");
            mGrid_LevelDrop = Grid("Grid_LevelDrop");
            return true;
        }

        protected override bool OnClose()
        {
            // A sweep result window opened by this screen is closed with it.
            if (Window<WndSweepResult>.Exist)
            {
                Window<WndSweepResult>.Instance.Close();
            }

            DestroyLevelDropShowItems();
            return true;
        }

        protected override bool OnShow()
        {
            Message msg = new Message("UI_ShowRole");
            Singleton<MsgManager>.Instance.SendMessage(msg);
            // 战役信息
            mButton_Start.isEnabled = false;
            // Outline rows are keyed by the 1-based level number as text, so selected index 4
            // reads key "5".
            data = DataContainer<string, BeldeVia.Deploy.Outline>.Instance.Items[(Window<WndLevel>.Instance.CurSelectLevelIndex + 1).ToString()];
            mLabel_LevelName.text = Localization.Get("1000010") + Window<WndLevel>.Instance.CurSelectItemLevelButton.Label_LevelNum.text;
            mLabel_LevelConsume.text = "" + data.Consumption;
            mLabel_LevelFightPoint.text = "推荐战斗力: " + data.RecommendPWR;
            mLabel_LevelDescription.text = Localization.Get(data.LevelContent);
            mLabel_LevelObject.text = Localization.Get(data.HUDString);

            mLabel_SweepOneConsume.text = "" + data.SweepOneTimesCostPower;
            // Ten sweeps cost ten times the single cost; 6 power per sweep shows 60.
            mLabel_SweepTenConsume.text = "" + (data.SweepOneTimesCostPower * 10);
            mLabel_LevelTypeName.text = WndLevel.Instance.CurSelectItemLevelButton.curLeveltypestring;
            mSprite_LevelType.spriteName = data.LevelTypeIcon;
            // Options are set up before auto-selection, because SelfmotionSelectWeapon skips its
            // search when an option already matched the equipped weapon and enabled Start.
            for (int i = 0; i < mWeaponSwitchOption.Length; ++i)
            {
                InitWeaponSwitchOption(data, i);
            }
            SelfmotionSelectWeapon();
            CreatLevelDropShowItems(data);
            UpdateSweepInfo();
            return true;
        }

        protected override bool OnHide()
        {
            // Clearing the selection lets the next OnShow choose afresh. The message below then
            // switches the preview back to the weapon actually equipped.
            mCurSelectOption = null;
            mCurSelectWeapon = null;
            DestroyLevelDropShowItems();
            if (Window<WndLevelDropShow>.Exist)
            {
                Window<WndLevelDropShow>.Instance.Close();
            }
            Message msg = new Message("UI_ChangeWeapon");
            msg.AddArg("ID", Singleton<GameDataManager>.Instance.CurWeapon.ResID);
            Singleton<MsgManager>.Instance.SendMessage(msg);
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            // The clicked object's name from the prefab decides the action; weapon buttons carry
            // their option index after "#".
            switch (go.name)
            {
                case "Button_Return":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
                    Hide();
                    Window<WndLevel>.Instance.Show();
                    UIHelper.ActionModelArcBall(false);
                    break;
                case "Button_WeaponSwitch_1#0":
                    SelectWeaponSwitchOption(0);
                    break;
                case "Button_WeaponSwitch_1#1":
                    SelectWeaponSwitchOption(1);
                    break;
                case "Button_WeaponSwitch_1#2":
                    SelectWeaponSwitchOption(2);
                    break;
                case "Button_WeaponSwitch_1#3":
                    SelectWeaponSwitchOption(3);
                    break;
                case "Button_Start":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    // The chosen weapon is equipped before the power check, so this happens
                    // whether or not the level starts.
                    Singleton<GameDataManager>.Instance.EquipWeapon(mCurSelectWeapon);
                    BeldeVia.Deploy.Outline curLevelData = DataContainer<string, BeldeVia.Deploy.Outline>.Instance.Items[(Window<WndLevel>.Instance.CurSelectLevelIndex + 1).ToString()];
                    // With less power than the level's Consumption, a prompt offers to open the
                    // power purchase window and the level is not started.
                    if (PlayerPowerManager.Instance.PlayerPower < curLevelData.Consumption)
                    {
                        System.Action onDefense = delegate
                        {
                            Window<WndPlayerPower>.Instance.Open(true);
                            Window<WndPromptBox>.Instance.Hide();
                        };
                        System.Action onClose = delegate
                        {
                            Window<WndPromptBox>.Instance.Hide();
                        };
                        Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000034"), onDefense, onClose, onClose, Localization.Get("1250024"), Localization.Get("1250025"));
                        Window<WndPromptBox>.Instance.Show();
                        return;
                    }
                    Hide();
                    // Global LevelID is stored 1-based, matching the Outline key. Then the drop
                    // list is reset, the game is reset and the state changes to play.
                    Data.Global.LevelID = Window<WndLevel>.Instance.CurSelectLevelIndex + 1;
                    Singleton<DropItemManager>.Instance.DropData = new List<ItemMapCell>();
                    GameManager.Instance.Reset();
                    Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_Play);
                    DataStatisticOperator.StartMission(Data.Global.LevelID.ToString());
                    break;
                case "Button_SweepOneTimes":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    SweepLevel();
                    break;
                case "Button_SweepTenTimes":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    // Ten sweeps run only when the SweepTenTimes VIP privilege exists with
                    // AddAmount 1; otherwise the click does nothing.
                    Deploy.VipConfig_Privilege sweepTenPriverlige = Singleton<GameDataManager>.Instance.GetVipPrivilegeResultByType(EVipPrivilegeType.SweepTenTimes);
                    if (sweepTenPriverlige != null)
                    {
                        if (sweepTenPriverlige.AddAmount.Equals(1))
                        {
                            SweepLevel(10);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// times defaults to one sweep, and per-sweep costs are summed. With 1 ticket and 6 power
        /// per sweep, times 10 needs 10 tickets and 60 power.
        /// </summary>
        private void SweepLevel(uint times = 1)
        {
            System.Action onClose = delegate
            {
                Window<WndPromptBox>.Instance.Hide();
            };
            int costSweepTimes = 0;
            uint costPower = 0;
            for (uint i = 0; i < times; i++)
            {
                costSweepTimes += (int)data.SweepOneTimesCostSweepTicket;
                costPower += data.SweepOneTimesCostPower;
             }
            // Power is checked before tickets, so when both are short only the power prompt
            // appears.
            if ((PlayerPowerManager.Instance.PlayerPower - costPower) < 0)
            {
                System.Action onBuyPower = delegate
                {
                    Window<WndPlayerPower>.Instance.Open(true);
                    Window<WndPromptBox>.Instance.Hide();
                };
                System.Action onClose2 = delegate
                {
                    Window<WndPromptBox>.Instance.Hide();
                };
                Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000034"), onBuyPower, onClose2, onClose2, Localization.Get("1250024"), Localization.Get("1250025"));
                Window<WndPromptBox>.Instance.Show();
            }
            else if (Singleton<GameDataManager>.Instance.SweepTimes - costSweepTimes < 0)
            {
                Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000035"), onClose, onClose, Localization.Get("1250024"));
                Window<WndPromptBox>.Instance.Show();
            }
            else
            {
                // Power and tickets are deducted only after both checks pass. Then the drops are
                // shown and the labels are refreshed with the new ticket count.
                PlayerPowerManager.Instance.PlayerPower -= (int)costPower;
                Singleton<GameDataManager>.Instance.CostSweepTimes(costSweepTimes);
                GetSweepDrop(times);
                UpdateSweepInfo();
            }
        }

        /// <summary>
        /// Each of the times entries is the level's SweepDrop list itself, so every sweep reports
        /// the same fixed drops. The result window is opened first if it doesn't exist.
        /// </summary>
        private void GetSweepDrop(uint times)
        {
            List<List<BeldeVia.Deploy.DropMsg>> drops = new List<List<BeldeVia.Deploy.DropMsg>>();
            for (int i = 0; i < times; i++)
            {
                drops.Add(data.SweepDrop);
            }
          
            if (!Window<WndSweepResult>.Exist)
            {
                Window<WndSweepResult>.Instance.Open(false);
            }
            Window<WndSweepResult>.Instance.Show(drops);

        }

        /// <summary>
        /// Hides the ten-sweep button without the VIP privilege. Both sweep buttons are enabled
        /// only when WaitPassLevelIDIndex is above the selected level index, so selected index 4
        /// needs 5 or more.
        /// </summary>
        public void UpdateSweepInfo()
        {
            Deploy.VipConfig_Privilege sweepTenPriverlige = Singleton<GameDataManager>.Instance.GetVipPrivilegeResultByType(EVipPrivilegeType.SweepTenTimes);
            bool showSweepTen = sweepTenPriverlige != null && sweepTenPriverlige.AddAmount.Equals(1);
            mButtonSweepTenTimes.gameObject.SetActive(showSweepTen);
            mLabel_OneSweepTimes.text = string.Format(FORMATSWEEPTIMES, data.SweepOneTimesCostSweepTicket, Singleton<GameDataManager>.Instance.SweepTimes);
            // The ten-sweep label shows ten times the ticket cost against the same owned count,
            // e.g. "10/7".
            mLabel_TenSweepTimes.text = string.Format(FORMATSWEEPTIMES, data.SweepOneTimesCostSweepTicket * 10, Singleton<GameDataManager>.Instance.SweepTimes);
            bool isSweepActive = Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex > WndLevel.Instance.CurSelectLevelIndex;
            mButtonSweepOneTimes.isEnabled = isSweepActive;
            mButtonSweepTenTimes.isEnabled = isSweepActive;
        }
        #endregion

        /// <summary>
        /// 自动武器选择
        /// </summary>
        private void SelfmotionSelectWeapon()
        {
            // An enabled Start means InitWeaponSwitchOption already selected the option holding
            // the equipped weapon, so that choice is kept.
            if (mButton_Start.isEnabled == true)
            {
                return;
            }
            // Otherwise the first unlocked option in index order is selected. If all are locked,
            // nothing is selected.
            for (int i = 0; i < mWeaponSwitchOption.Length; ++i)
            {
                if (mWeaponSwitchOption[i].Button_WeaponSwitch_1.enabled == true)
                {
                    SelectWeaponSwitchOption(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Each index uses the same number as its weapon type. An option is locked when the level's
        /// RestrictWeaponType list lacks that type or the player has no current weapon of it. It is
        /// selected when unlocked and that weapon is the one equipped.
        /// </summary>
        private void InitWeaponSwitchOption(BeldeVia.Deploy.Outline data, int index)
        {
            int type = 0;
            bool isDisabled = false;
            bool isSelect = false;
            float proguess = 0;
            List<BeldeVia.Deploy.WeaponType> limits = data.RestrictWeaponType;
            switch (index)
            {
                case 0:
                    type = 0;
                    isDisabled = !limits.Contains(BeldeVia.Deploy.WeaponType.EWT_Speed) || Singleton<GameDataManager>.Instance.CurSpeedWeapon == null;
                    isSelect = !isDisabled && Singleton<GameDataManager>.Instance.CurSpeedWeapon != null
                     && Singleton<GameDataManager>.Instance.CurWeapon == Singleton<GameDataManager>.Instance.CurSpeedWeapon;
                    proguess = Singleton<GameDataManager>.Instance.CurSpeedWeapon == null ? 0 : Singleton<GameDataManager>.Instance.CurSpeedWeapon.GetProgress();
                    break;
                case 3:
                    type = 3;
                    isDisabled = !limits.Contains(BeldeVia.Deploy.WeaponType.EWT_Near) || Singleton<GameDataManager>.Instance.CurNearWeapon == null;
                    isSelect = !isDisabled && Singleton<GameDataManager>.Instance.CurNearWeapon != null
                     && Singleton<GameDataManager>.Instance.CurWeapon == Singleton<GameDataManager>.Instance.CurNearWeapon;
                    proguess = Singleton<GameDataManager>.Instance.CurNearWeapon == null ? 0 : Singleton<GameDataManager>.Instance.CurNearWeapon.GetProgress();
                    break;
                case 2:
                    type = 2;
                    isDisabled = !limits.Contains(BeldeVia.Deploy.WeaponType.EWT_Snipe) || Singleton<GameDataManager>.Instance.CurSnipeWeapon == null;
                    isSelect = !isDisabled && Singleton<GameDataManager>.Instance.CurSnipeWeapon != null
                     && Singleton<GameDataManager>.Instance.CurWeapon == Singleton<GameDataManager>.Instance.CurSnipeWeapon;
                    proguess = Singleton<GameDataManager>.Instance.CurSnipeWeapon == null? 0 : Singleton<GameDataManager>.Instance.CurSnipeWeapon.GetProgress() ;
                    break;
                case 1:
                    type = 1;
                    isDisabled = !limits.Contains(BeldeVia.Deploy.WeaponType.EWT_Scope) || Singleton<GameDataManager>.Instance.CurScopeWeapon == null;
                    isSelect = !isDisabled && Singleton<GameDataManager>.Instance.CurScopeWeapon != null
                     && Singleton<GameDataManager>.Instance.CurWeapon == Singleton<GameDataManager>.Instance.CurScopeWeapon;
                    proguess = Singleton<GameDataManager>.Instance.CurScopeWeapon == null ? 0 : Singleton<GameDataManager>.Instance.CurScopeWeapon.GetProgress();
                    break;
            }
            // Only the option holding the equipped weapon records the selection and enables Start
            // here; the others are just drawn.
            mWeaponSwitchOption[index].InitOption(type, isDisabled, isSelect, proguess);
            if (isSelect == true)
            {
                mCurSelectOption = mWeaponSwitchOption[index];
                mCurSelectWeapon = mCurSelectOption.WeaponEnity;
                mButton_Start.isEnabled = true;
            }
        }

        private void SelectWeaponSwitchOption(int index)
        {
            // Reselecting the current option returns early, so neither the sound nor the message
            // is repeated.
            if (mCurSelectOption != null && mCurSelectOption == mWeaponSwitchOption[index])
            {
                return;
            }
            // The previous option is drawn unselected before the new one is marked, so only one
            // option looks selected.
            if (mCurSelectOption != null)
            {
                mCurSelectOption.SelectOptin(false);
            }
            mCurSelectOption = mWeaponSwitchOption[index];
            mCurSelectOption.SelectOptin(true);
            mCurSelectWeapon = mCurSelectOption.WeaponEnity;
            mButton_Start.isEnabled = true;
            Singleton<AudioManager>.Instance.Play("Audio_Player_SwitchWeapon", 3);
            // UI_ChangeWeapon previews the chosen weapon by its ResID; the weapon itself is
            // equipped only when Start is pressed.
            Message msg = new Message("UI_ChangeWeapon");
            msg.AddArg("ID", mCurSelectWeapon.ResID);
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }

        /// <summary>
        /// 创建当关卡奖励
        /// </summary>
        /// <param name="data"></param>
        private void CreatLevelDropShowItems(BeldeVia.Deploy.Outline data)
        {
            // Building is skipped when rows already exist, so repeated OnShow calls don't
            // duplicate items. DestroyLevelDropShowItems empties the list on hide and close.
            if (mLevelDrops.Count != 0) return;

            for (int i = 0; i < data.LevelDrop.Count; i++)
            {
                ItemLevelDrop itemLevelDrop = new ItemLevelDrop(this, mGrid_LevelDrop.gameObject, "LevelDropItem_" + i, data.LevelDrop[i]);
                mLevelDrops.Add(itemLevelDrop);
            }
            // The grid is enabled and repositioned after all rows are added, so it lays out the
            // full set.
            mGrid_LevelDrop.enabled = true;
            mGrid_LevelDrop.Reposition();
        }

        private void DestroyLevelDropShowItems()
        {
            for (int i = 0; i < mLevelDrops.Count; i++)
            {
                mLevelDrops[i].Destroy();
            }
            mLevelDrops.Clear();
        }
        /// <summary>
        /// Re-reads the selected level's Outline, redraws all four options, then runs the
        /// auto-selection again.
        /// </summary>
        public void UpdateWeaponSwitchOption()
        {
            BeldeVia.Deploy.Outline data = DataContainer<string, BeldeVia.Deploy.Outline>.Instance.Items[(Window<WndLevel>.Instance.CurSelectLevelIndex + 1).ToString()];
            for (int i = 0; i < mWeaponSwitchOption.Length; ++i)
            {
                InitWeaponSwitchOption(data, i);
            }
            SelfmotionSelectWeapon();
        }
    }
}
