/*
 * Combat HUD window. OnOpen looks up its widgets, resets the clock, gold and cooldown displays,
 * fills the prop counts and listens for prop-count refreshes, which OnClose undoes. Button clicks
 * and attack presses become named messages sent through MsgManager instead of direct calls into
 * the role. The prop button runs a cooldown ticked by a repeating timer. Public setters let other
 * code update the clock, gold, blood, bullets, prompts, prop effects and role-select buttons.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    // the battle HUD: time, gold, kills target and prompts; fire, reload, skill, weapon and prop buttons post the CMD_* messages the role listens to
    public sealed class WndCombat : Window<WndCombat>
    {
        /// <summary>
        /// Order is the index into PlayerPropNums: the AddHp button uses 0, AddBullet 1 and
        /// PropBomb 2, and SetStrategyPropLabel pairs labels by the same index.
        /// </summary>
        private static readonly string[] sPropNames = { "AddHp", "AddBullet", "PropBomb" };
        /// <summary>
        /// Cooldown in seconds used when the prop entity's UseCD is not positive.
        /// </summary>
        private const float kDefaultSkillCD = 10f;

        private UILabel mLabelTargetTitle;
        private UILabel mLabelTargetContent;
        private UILabel mLabelPrompt;
        private UILabel mLabelBullets;
        private UILabel mLabelBlood;
        private UIProgressBar mBloodBar;
        private UISprite mSpriteNextFightPlace;
        private UISprite mSpriteGetType;
        private GameObject mBossHp;
        private GameObject mDialog;
        /// <summary>
        /// Remaining and total cooldown seconds; their ratio drives PropCD's fill.
        /// </summary>
        private float mSkillCD;
        private float mSkillCDTotal;
        /// <summary>
        /// Names whose button effect is marked active, queried through PropButtonHappenEffect.
        /// </summary>
        private HashSet<string> mPropEffects = new HashSet<string>();
        /// <summary>
        /// Keys are role button names, Button_Role_ plus the role type; OnClicked's default branch
        /// looks clicks up here.
        /// </summary>
        private Dictionary<string, LocalPlayer> mRoles = new Dictionary<string, LocalPlayer>();

        public UIButton PropButton { get; private set; }
        public UEffect PropEffect { get; private set; }
        public UISprite PropCD { get; private set; }
        public UISprite ReloadCD { get; private set; }
        public UIButton Button_Reload { get; private set; }
        public UIButton Button_Return { get; private set; }
        public UIButton AttackButton { get; private set; }
        public UIButton RollButton { get; private set; }
        public UIButton ButtonQuickSwitchWeapon { get; private set; }
        public UILabel LabelDropGold { get; private set; }
        public UILabel LabelMinutes { get; private set; }
        public UILabel LabelSeconds { get; private set; }
        public UILabel LabelMessage { get; private set; }
        public TweenScale TS_Minutes { get; private set; }
        public TweenScale TS_Seconds { get; private set; }

        public override string PrefabName
        {
            get { return "WndCombat"; }
        }

        protected override bool OnOpen()
        {
            PropButton = UButton("Button_Prop");
            PropCD = Sprite("Sprite_PropCD");
            ReloadCD = Sprite("Sprite_ReloadCD");
            Button_Reload = UButton("Button_Reload");
            Button_Return = UButton("Button_Return");
            AttackButton = UButton("Button_Attack");
            RollButton = UButton("Button_Roll");
            ButtonQuickSwitchWeapon = UButton("Button_QuickSwitchWeapon");
            LabelDropGold = Label("Label_DropGold");
            LabelMinutes = Label("Label_Minutes");
            LabelSeconds = Label("Label_Seconds");
            LabelMessage = Label("Label_Message");
            // Label_Minutes and Label_Seconds must exist, since their components are read here.
            TS_Minutes = LabelMinutes.GetComponent<TweenScale>();
            TS_Seconds = LabelSeconds.GetComponent<TweenScale>();
            mLabelTargetTitle = Label("Label_TargetTitle");
            mLabelTargetContent = Label("Label_TargetContent");
            mLabelPrompt = Label("Label_Prompt");
            mLabelBullets = Label("Label_CurBullets");
            mLabelBlood = Label("Label_Blood");
            mBloodBar = Progressbar("ProgressBar_Blood");
            mSpriteNextFightPlace = Sprite("Sprite_NextFightPlace");
            mSpriteGetType = Sprite("Sprite_GetType");
            mBossHp = UWidget("Widget_BossHp").gameObject;
            mDialog = UWidget("Widget_Dialog").gameObject;
            UButton("Button_Pause");
            Transform props = UWidget("Widget_Props").transform;
            foreach (string name in sPropNames)
                Helper.Find(props, name == "PropBomb" ? "Button_PropBomb" : "Button_Prop" + name);
            // The prop-ready effect sits on the prop button; the skill cooldown and
            // EnableInputControlAndPropEfx switch it later.
            PropEffect = Singleton<UEffectManager>.Instance.PlayEffect("Effect_PropReady", PropButton.gameObject, true);
            Button_Return.gameObject.SetActive(false);
            mSpriteNextFightPlace.gameObject.SetActive(false);
            mDialog.SetActive(false);
            PropCD.fillAmount = 0f;
            ReloadCD.fillAmount = 0f;
            mSkillCD = 0f;
            // Sets the clock and gold display to zero and loads all three prop counts before the
            // refresh message is registered.
            InitLevelTime();
            InitDropNum();
            SetStrategyPropLabel("All");
            // Each refresh message rereads all prop counts; OnClose unregisters this same handler.
            Singleton<MsgManager>.Instance.Register("RefreshPlayerPropNums", OnMessage);
            return true;
        }

        protected override bool OnClose()
        {
            Singleton<MsgManager>.Instance.Unregister("RefreshPlayerPropNums", OnMessage);
            mPropEffects.Clear();
            mRoles.Clear();
            return true;
        }

        private void OnMessage(Message msg)
        {
            SetStrategyPropLabel("All");
        }

        protected override void OnClicked(GameObject go)
        {
            // Fetched before dispatch and possibly null, which the prop branches check.
            LocalPlayer player = Singleton<UnitManager>.Instance.LocalPlayer;
            switch (go.name)
            {
                case "Button_Attack":
                    Send("CMD_SIMPLETAPATTACK", null, null);
                    break;
                case "Button_Reload":
                    Send("CMD_ATTACK", "MessageContent", "Reload");
                    break;
                case "Button_Roll":
                    Send("CMD_DODGE", null, null);
                    break;
                case "Button_QuickSwitchWeapon":
                    Send("CMD_QUICKSWITCHDEFAULTWEAPON", null, null);
                    break;
                // Switches to the prop's weapon, then starts the cooldown, for example the 10 s
                // default when UseCD is 0; while cooling, isEnabled is false, so clicks do
                // nothing.
                case "Button_Prop":
                    if (PropButton.isEnabled && player != null && player.PropEntity != null)
                    {
                        Send("CMD_SWITCHWEAPON", "ID", player.PropEntity.WeaponResID);
                        StartSkillCD(player.PropEntity.UseCD > 0 ? player.PropEntity.UseCD : kDefaultSkillCD);
                    }
                    break;
                case "Button_PropAddHp":
                    UseProp(0, player);
                    break;
                case "Button_PropAddBullet":
                    UseProp(1, player);
                    break;
                case "Button_PropBomb":
                    UseProp(2, player);
                    break;
                case "Button_Pause":
                    // In ELT_WuJin levels WndPause is shown through its Instance; other levels
                    // show a level or PvP pause window only if it already exists.
                    if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_WuJin)
                        Window<WndPause>.Instance.Show();
                    else if (Window<WndLevelPause>.Exist)
                        Window<WndLevelPause>.Instance.Show();
                    else if (Window<WndPvpPause>.Exist)
                        Window<WndPvpPause>.Instance.Show();
                    break;
                case "Button_Return":
                    Send("CMD_ENTERMAINCITY", null, null);
                    break;
                default:
                    // Any other name is treated as a role button registered by
                    // BindLocalPlayerToCombatRole; unknown names are ignored.
                    LocalPlayer role;
                    if (mRoles.TryGetValue(go.name, out role))
                        Singleton<MultiRoleManager>.Instance.SelectControlLocalPlayer(role);
                    break;
            }
        }

        protected override void OnPressed(GameObject go, bool state)
        {
            // Press and release send AttackDown and AttackUp, so held fire works alongside the tap
            // message that OnClicked sends.
            if (go.name == "Button_Attack")
                Send("CMD_ATTACK", "MessageContent", state ? "AttackDown" : "AttackUp");
        }

        private static void Send(string name, string key, object value)
        {
            Message msg = new Message(name);
            // A null key sends the message without arguments.
            if (key != null)
                msg.AddArg(key, value);
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }

        // a battle prop goes to the role; none left opens the prop shop
        private void UseProp(int index, LocalPlayer player)
        {
            if (player == null || player.IsDead)
                return;
            // With none of that prop left, the purchase window opens for that index; otherwise
            // only a message is sent, and the count is not changed here.
            if (Singleton<GameDataManager>.Instance.PlayerPropNums[index] == 0)
            {
                Window<WndBuyStrategyProp>.Instance.Open();
                Window<WndBuyStrategyProp>.Instance.SetWndInfo(index);
                return;
            }
            Send("CMD_USEPROP", "Index", index);
        }

        private void StartSkillCD(float seconds)
        {
            mSkillCDTotal = seconds;
            mSkillCD = seconds;
            PropButton.isEnabled = false;
            PropEffect.Active = false;
            PropCD.fillAmount = 1f;
            // Repeats every 0.1 s, ceil(seconds × 10) times: 10 s gives 100 ticks and 2.25 s gives
            // 23.
            Singleton<TimerManager>.Instance.AddTimer(0.1f, true, Mathf.CeilToInt(seconds * 10f), SkillCDTick);
        }

        private void SkillCDTick(params object[] param)
        {
            // Ignores ticks after the window has closed or the cooldown has ended.
            if (!Exist || mSkillCD <= 0f)
                return;
            mSkillCD -= 0.1f;
            PropCD.fillAmount = Mathf.Clamp01(mSkillCD / mSkillCDTotal);
            // The small margin absorbs drift from repeated 0.1 subtractions, so the tick that
            // should reach zero ends the cooldown and re-enables the button.
            if (mSkillCD <= 0.001f)
            {
                mSkillCD = 0f;
                PropButton.isEnabled = true;
                PropEffect.Active = true;
            }
        }

        public void InitLevelTime()
        {
            LabelMinutes.text = "00";
            LabelSeconds.text = "00";
        }

        public void InitDropNum()
        {
            LabelDropGold.text = "0";
        }

        public void AddDropGold(int amount)
        {
            uint gold;
            // Text that fails to parse counts as 0; for example 120 plus 35 shows 155.
            uint.TryParse(LabelDropGold.text, out gold);
            LabelDropGold.text = (gold + (uint)amount).ToString();
        }

        public void CloseBossHp()
        {
            mBossHp.SetActive(false);
        }

        public void SetLevelTarget(string title, string content)
        {
            mLabelTargetTitle.text = title;
            mLabelTargetContent.text = content;
        }

        public void SetPromptMessage(string text)
        {
            LabelMessage.text = text;
        }

        public void SendPromptMassage(CPromptMsg.EPMType type, string text)
        {
            mLabelPrompt.text = text;
        }

        public void SetGetType(string icon)
        {
            mSpriteGetType.spriteName = icon;
        }

        public void ShowNextFightPlace(Vector3 dir)
        {
            mSpriteNextFightPlace.gameObject.SetActive(true);
            // Rotates the arrow in the screen plane from the direction's x and y: (0,1,0) gives 90
            // degrees and (-1,0,0) gives 180.
            mSpriteNextFightPlace.transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
        }

        public void HideNextFightPlace()
        {
            mSpriteNextFightPlace.gameObject.SetActive(false);
        }

        // the heart-beat warning of the breakthrough levels, shown for a while
        public void ShowDialog()
        {
            mDialog.SetActive(true);
            // Hides the dialog after 3 seconds unless the window has closed first; overlapping
            // calls each schedule their own hide.
            Singleton<TimerManager>.Instance.AddTimer(3f, false, 0, delegate (object[] param)
            {
                if (Exist)
                    mDialog.SetActive(false);
            });
        }

        public void RefreshPlayerBlood()
        {
            LocalPlayer player = Singleton<UnitManager>.Instance.LocalPlayer;
            if (player == null)
                return;
            // A MaxHP of 0 shows an empty bar instead of dividing by zero; 75 of 300 HP gives 0.25
            // and 75/300.
            mBloodBar.value = player.Attrib.MaxHP > 0f ? player.Attrib.CurHP / player.Attrib.MaxHP : 0f;
            mLabelBlood.text = string.Format("{0}/{1}", (int)player.Attrib.CurHP, (int)player.Attrib.MaxHP);
            SetBullets(player.CurWeapon);
        }

        public void SetBullets(Weapon weapon)
        {
            if (weapon == null)
                return;
            // A negative reserve means endless, so only the magazine count shows, such as 12;
            // otherwise it shows 12/60.
            mLabelBullets.text = weapon.CurTotalBullets < 0 ? weapon.CurBullets.ToString() : string.Format("{0}/{1}", weapon.CurBullets, weapon.CurTotalBullets);
            // Reload is clickable only while not reloading and while the magazine is below
            // capacity.
            Button_Reload.isEnabled = !weapon.IsReloading && weapon.CurBullets < weapon.Magazine;
        }

        public void ScaleBulletLabel()
        {
            TweenScale ts = mLabelBullets.GetComponent<TweenScale>();
            if (ts != null)
            {
                // Rewinds first so the pulse replays from the start even when it is mid-play.
                ts.ResetToBeginning();
                ts.PlayForward();
            }
        }

        public bool PropButtonHappenEffect(string name)
        {
            return mPropEffects.Contains(name);
        }

        public void ActivePropButtonEffect(string name, bool active)
        {
            // The set records the state whether or not a Button_ object of that name is found; the
            // visual changes only when one is.
            if (active)
                mPropEffects.Add(name);
            else
                mPropEffects.Remove(name);
            Transform button = Helper.Find(mWndObject.transform, "Button_" + name, false);
            if (button != null)
                Helper.Find(button, "Sprite_Effect").gameObject.SetActive(active);
        }

        public void SetStrategyPropLabel(string which)
        {
            uint[] nums = Singleton<GameDataManager>.Instance.PlayerPropNums;
            // Stops at the shorter of the name list and the count array; which is either All or
            // one prop name.
            for (int i = 0; i < sPropNames.Length && i < nums.Length; i++)
            {
                if (which == "All" || which == sPropNames[i])
                    Label("Label_" + sPropNames[i]).text = nums[i].ToString();
            }
        }

        public void EnableInputControlAndPropEfx(bool enable)
        {
            Singleton<InputManager>.Instance.EnableJoystick = enable;
            PropEffect.gameObject.SetActive(enable);
            // Disabling also freezes game time with timeScale 0; enabling sets it back to 1.
            Time.timeScale = enable ? 1 : 0;
        }

        public void SetSwitchWeaponActive(bool active)
        {
            ButtonQuickSwitchWeapon.gameObject.SetActive(active);
        }

        public void ShieldingButton(string[] names)
        {
            // Each name must resolve to a child, since the result is used directly.
            foreach (string name in names)
                Helper.Find(mWndObject.transform, name).gameObject.SetActive(false);
        }

        public void ShieldingButtonParent(string[] names)
        {
            // Hides the parent of each named child, and its siblings with it.
            foreach (string name in names)
                Helper.Find(mWndObject.transform, name).parent.gameObject.SetActive(false);
        }

        // the team of the equipment copy: one button a role
        public void BindLocalPlayerToCombatRole(ERoleType type, LocalPlayer player)
        {
            // Enables the button named after the role type; binding the same type again replaces
            // the stored role.
            string name = "Button_Role_" + type;
            UButton(name).gameObject.SetActive(true);
            mRoles[name] = player;
        }

        public void OnSelectRole(LocalPlayer player)
        {
            foreach (KeyValuePair<string, LocalPlayer> it in mRoles)
                Helper.Find(Helper.Find(mWndObject.transform, it.Key), "Sprite_Selected").gameObject.SetActive(it.Value == player);
            SetBullets(player.CurWeapon);
        }
    }
}
