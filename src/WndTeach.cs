/*
 * Runs a numbered combat tutorial on top of WndCombat. OnOpen hides every guide widget, and
 * HandleTeachBeginStep(step) reveals the prompt and button for one step. Pressing or clicking that
 * button sends GDS_TEACHSTEPEND through MsgManager. HandleTeachEndStep(step) then hides the
 * prompt, turns on the matching real WndCombat control and sends the game command for it; for
 * steps 0 and 1 it also sends GDS_TEACHSTEPBEGIN. Step 6 leaves for the login window or the main
 * city. A gift-bag button grants starter rewards, and a separate pair of methods points an arrow
 * toward a fixed world spot.
 */
using UnityEngine;

namespace BeldeVia
{
    public sealed class WndTeach : Window<WndTeach>
    {
        /// <summary>
        /// 窗口预制件名称
        /// </summary>
        public override string PrefabName
        {
            get
            {
                return "WndTeach";
            }
        }

        /// <summary>
        /// OnOpen hides the death widget and nothing else in this class changes it. It stays hidden
        /// unless code holding this reference shows it.
        /// </summary>
        public UIWidget WidgetDead
        {
            get { return mWidgetDead; }
        }

        private UIWidget mMoveWidget;
        private UIButton mButtonRoll;
        private UIButton mButtonAttack;
        private UIButton mButtonProp;
        private UIButton mButtonQuickSwitchWeapon;
        private UISprite mSpriteRoll;
        private UISprite mSpriteAttack;
        private UISprite mSpriteAttackHandle;
        private UISprite mSpriteProp;
        private UISprite mSpriteQuickSwitchWeapon;
        private UIWidget mPickPromptWidget;
        private UISprite mPick_Prompt;
        private UISprite mPick_Arrow;
        private UISprite mSpriteBackground;
        private UIWidget mWidgetEnd;
        private UIWidget mWidgetDead;
        private UIButton mButtonMove;
        private UIWidget mWidgetGiftBag;
        private UIButton mButton_End;

        protected override bool OnOpen()
        {
            mMoveWidget = UWidget("Widget_Move");
            mButtonRoll = UButton("Button_Roll");
            mButtonAttack = UButton("Button_Attack");
            mButtonProp = UButton("Button_Prop");
            mButtonQuickSwitchWeapon = UButton("Button_QuickSwitchWeapon");
            mSpriteRoll = Sprite("Sprite_Roll");
            mSpriteAttack = Sprite("Sprite_Attack");
            mSpriteAttackHandle = Sprite("Sprite_Attack_Handle");
            mSpriteProp = Sprite("Sprite_Prop");
            mSpriteQuickSwitchWeapon = Sprite("Sprite_QuickSwitchWeapon");
            mPickPromptWidget = UWidget("Widget_PickPrompt");
            mPick_Prompt = Sprite("Sprite_Pick");
            mPick_Arrow = Sprite("Sprite_Arrow");
            mSpriteBackground = Sprite("Sprite_Background");
            mWidgetEnd = UWidget("Widget_End");
            mWidgetDead = UWidget("Widget_Dead");
            mButtonMove = UButton("Button_Move");
            mWidgetGiftBag = UWidget("Widget_GiftBag");
            mButton_End = UButton("Button_End");

            // Every guide element starts hidden so that only the widgets a step turns on are
            // visible. mSpriteBackground and mButton_End are not touched here.
            mMoveWidget.gameObject.SetActive(false);
            mPickPromptWidget.gameObject.SetActive(false);
            mButtonRoll.gameObject.SetActive(false);
            mButtonAttack.gameObject.SetActive(false);
            mButtonProp.gameObject.SetActive(false);
            mButtonQuickSwitchWeapon.gameObject.SetActive(false);
            mSpriteRoll.gameObject.SetActive(false);
            mSpriteAttack.gameObject.SetActive(false);
            mSpriteAttackHandle.gameObject.SetActive(false);
            mSpriteProp.gameObject.SetActive(false);
            mSpriteQuickSwitchWeapon.gameObject.SetActive(false);
            mWidgetEnd.gameObject.SetActive(false);
            mWidgetDead.gameObject.SetActive(false);
            mButtonMove.gameObject.SetActive(false);
            mWidgetGiftBag.gameObject.SetActive(false);

            return true;
        }

        protected override bool OnShow()
        {
            // The combat prop effect is hidden while the tutorial overlay is shown. Exist is
            // checked first so PropEffect is read only from an existing WndCombat.
            if (WndCombat.Exist && WndCombat.Instance.PropEffect.Active)
            {
                WndCombat.Instance.PropEffect.gameObject.SetActive(false);
            }
            return true;
        }

        protected override bool OnHide()
        {
            return true;
        }

        protected override void OnPressed(GameObject go, bool state)
        {
            // The move button ends its step on press-down rather than on click, so the step ends
            // as soon as the finger touches it.
            if (state == true)
            {
                switch (go.name)
                {
                    case "Button_Move":
                        {
                            Message msg = new Message("GDS_TEACHSTEPEND");
                            Singleton<MsgManager>.Instance.SendMessage(msg);
                        }
                        break;
                }
            }
        }

        protected override void OnTweenFinished(GameObject go, UITweener tween)
        {
            // Button_End appears only when the scale tween on the object named SWord#14 finishes;
            // other tween types on that object are ignored. Step 6 hides the button first, so this
            // is what reveals it.
            if (go.name == "SWord#14")
            {
                if (tween is TweenScale)
                {
                    mButton_End.gameObject.SetActive(true);
                }
            }
        }


        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                // Every tutorial button ends the current step in the same way. The step number is
                // not part of the message.
                case "Button_Roll":
                case "Button_Attack":
                case "Button_Prop":
                case "Button_QuickSwitchWeapon":
                case "Button_End":
                    {
                        Message msg = new Message("GDS_TEACHSTEPEND");
                        Singleton<MsgManager>.Instance.SendMessage(msg);
                    }
                    break;
                case "Button_GetGiftBag":
                    // Calls BugNewcomerGiftBag and hides the gift widget. It then reports a reward
                    // of 10 to DataStatisticOperator and grants 5000 gold, 5 of prop 1 and 3
                    // relive currency.
                    Singleton<GameDataManager>.Instance.BugNewcomerGiftBag();
                    mWidgetGiftBag.gameObject.SetActive(false);
                    DataStatisticOperator.OnReward(10, "新手");
                    Singleton<GameDataManager>.Instance.AddGold(5000u);
                    Singleton<GameDataManager>.Instance.AddProp(1, 5u);
                    Singleton<GameDataManager>.Instance.AddReliveCurrency(3);

                    // Game time is set back to normal speed, and the timer added just below sets
                    // timeScale to 0 again after 0.4. The world therefore moves briefly after the
                    // gift is taken and then freezes.
                    Time.timeScale = 1;
                    Timer.TimerAction action = (param) =>
                    {
                        Time.timeScale = 0;
                    };
                    Singleton<TimerManager>.Instance.AddTimer(0.4f, false, 0, action, new object[0]);
                    break;
            }
        }
        //currStep前一个步骤已经完成，表示接下来该做什么。
        //GDS_TEACHSTEPEND 新手引导步骤结束
        public void HandleTeachBeginStep(int step)
        {
            // Each begin step is logged to Google Analytics with the step number in the action
            // name and as the value. For example, step 3 logs "TeachLevelStep_3" with value 3.
            GoogleAnalyticsV4.getInstance().LogEvent("TeachLevel", "TeachLevelStep_" + step, "TeachLevelStep_", (long)step);
            switch (step)
            {
                case 0:
                    // Step 0 shows the combat HUD but hides its five action buttons, so the player
                    // starts with only the move prompt. Roll, attack and prop come back in end
                    // steps 1 to 3.
                    WndCombat.Instance.Show();
                    WndCombat.Instance.AttackButton.gameObject.SetActive(false);
                    WndCombat.Instance.RollButton.gameObject.SetActive(false);
                    WndCombat.Instance.PropButton.gameObject.SetActive(false);
                    WndCombat.Instance.Button_Reload.gameObject.SetActive(false);
                    WndCombat.Instance.ButtonQuickSwitchWeapon.gameObject.SetActive(false);

                    mMoveWidget.gameObject.SetActive(true);
                    mButtonMove.gameObject.SetActive(true);
                    break;
                case 1:
                    mButtonRoll.gameObject.SetActive(true);
                    mSpriteRoll.gameObject.SetActive(true);
                    break;
                case 2:
                    mButtonAttack.gameObject.SetActive(true);
                    // The attack hint has two variants. The handle sprite is used when manual
                    // skill release and aiming is on and the plain sprite otherwise; end step 2
                    // hides both.
                    if (Singleton<GameDataManager>.Instance.IsManualReleaseSkillAndAim)
                    {
                        mSpriteAttackHandle.gameObject.SetActive(true);
                    }
                    else
                    {
                        mSpriteAttack.gameObject.SetActive(true);
                    }
                    break;
                case 3:
                    mButtonProp.gameObject.SetActive(true);
                    mSpriteProp.gameObject.SetActive(true);
                    break;
                case 4:
                    mButtonQuickSwitchWeapon.gameObject.SetActive(true);
                    mSpriteQuickSwitchWeapon.gameObject.SetActive(true);
                    break;
                case 5:
                    {
                        // Step 5 has no prompt and ends itself at once by sending
                        // GDS_TEACHSTEPEND. HandleTeachEndStep does nothing for 5.
                        Message msg = new Message("GDS_TEACHSTEPEND");
                        Singleton<MsgManager>.Instance.SendMessage(msg);
                    }
                    break;
                case 6:
                {
                    // The final step shows the end widget and plays the completion sound. It hides
                    // the end button until OnTweenFinished sees the SWord#14 scale tween finish.
                    mWidgetEnd.gameObject.SetActive(true);
                    
                    Singleton<AudioManager>.Instance.Play("Audio_Mission_Complete", AudioType.SOUND);
                    mButton_End.gameObject.SetActive(false);
                    break;
                }
            }
        }

        /// <summary>
        /// Each case hides the guide for the step just finished and enables the real WndCombat
        /// control. It also sends the combat command so the practised action actually happens; for
        /// example, step 1 re-enables RollButton and sends CMD_DODGE. Steps 0 to 4 are reported
        /// with OnTutorialNew("0", step).
        /// </summary>
        public void HandleTeachEndStep(int step)
        {
            switch (step)
            {
                case 0:
                {
                    mMoveWidget.gameObject.SetActive(false);
                    mButtonMove.gameObject.SetActive(false);
                        
                    // Only steps 0 and 1 send GDS_TEACHSTEPBEGIN from this method; the other cases
                    // send no begin message here.
                    Message msg = new Message("GDS_TEACHSTEPBEGIN");
                    Singleton<MsgManager>.Instance.SendMessage(msg);
                    DataStatisticOperator.OnTutorialNew("0", "0");
                }
                    break;
                case 1:
                {
                    mButtonRoll.gameObject.SetActive(false);
                    mSpriteRoll.gameObject.SetActive(false);
                    WndCombat.Instance.RollButton.gameObject.SetActive(true);
                    Message msg = new Message("CMD_DODGE");
                    Singleton<MsgManager>.Instance.SendMessage(msg);
                        
                    msg = new Message("GDS_TEACHSTEPBEGIN");
                    Singleton<MsgManager>.Instance.SendMessage(msg);
                    DataStatisticOperator.OnTutorialNew("0", "1");
                }
                    break;
                case 2:
                {
                    mButtonAttack.gameObject.SetActive(false);
                    mSpriteAttack.gameObject.SetActive(false);
                    mSpriteAttackHandle.gameObject.SetActive(false);
                    WndCombat.Instance.AttackButton.gameObject.SetActive(true);
                    Message msg = new Message("CMD_SIMPLETAPATTACK");
                    Singleton<MsgManager>.Instance.SendMessage(msg);
                    DataStatisticOperator.OnTutorialNew("0", "2");
                }
                    break;
                case 3:
                {
                    mButtonProp.gameObject.SetActive(false);
                    mSpriteProp.gameObject.SetActive(false);
                    WndCombat.Instance.PropButton.gameObject.SetActive(true);
                    WndCombat.Instance.PropEffect.gameObject.SetActive(false);
                    Message msg = new Message("CMD_SWITCHWEAPON");
                    // The switch command carries the local player's PropEntity weapon resource ID
                    // under the key "ID". LocalPlayer must be non-null, or this line throws.
                    msg.AddArg("ID", Singleton<UnitManager>.Instance.LocalPlayer.PropEntity.WeaponResID);
                    Singleton<MsgManager>.Instance.SendMessage(msg);
                    DataStatisticOperator.OnTutorialNew("0", "3");
                }
                    break;
                case 4:
                {
                    mButtonQuickSwitchWeapon.gameObject.SetActive(false);
                    mSpriteQuickSwitchWeapon.gameObject.SetActive(false);
                    Message msg = new Message("CMD_QUICKSWITCHDEFAULTWEAPON");
                    Singleton<MsgManager>.Instance.SendMessage(msg);
                    // After the default-weapon switch, WndCombat's weapon switching is turned on.
                    WndCombat.Instance.SetSwitchWeaponActive(true);
                    DataStatisticOperator.OnTutorialNew("0", "4");
                }
                    break;
                case 5:
                    break;
                case 6:
                {
                    // The joystick is disabled before leaving the tutorial. If GameDataManager's
                    // TeachStep is 0, combat is hidden and the login window is opened and set up
                    // with SetWndLogin(true). Any other value sends EnterMainCity instead.
                    Singleton<InputManager>.Instance.EnableJoystick = false;
                    
                    if (Singleton<GameDataManager>.Instance.TeachStep == 0)
                    {
                        Window<WndCombat>.Instance.Hide();
                        Window<WndLogin>.Instance.Open(true);
                        Window<WndLogin>.Instance.SetWndLogin(true);
                    }
                    else
                    {
                        Message msg = new Message("EnterMainCity");
                        Singleton<MsgManager>.Instance.SendMessage(msg);
                    }
                    break;
                }
            }
        }
        #region 新手拾取武器
        /// <summary>
        /// Points an arrow from the pick prompt toward a fixed world position, using the local
        /// player's screen position as the origin. A point behind the camera projects with z &lt; 0
        /// and mirrored x and y, so both are negated before use. z is zeroed on both points so only
        /// the on-screen direction counts.
        /// </summary>
        private void ShowPickWeaponPointUI()
        {
            Vector3 worldPos = new Vector3(-23.14f, 0f, 15.88f);
            Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);

            if (screenPos.z < 0)
            {
                screenPos.x *= -1;
                screenPos.y *= -1;
            }
            screenPos.z = 0;

            Vector3 playerPos = Camera.main.WorldToScreenPoint(Singleton<UnitManager>.Instance.LocalPlayer.Position);
            playerPos.z = 0;
            Vector3 playerToPicDir = (screenPos - playerPos).normalized;


            // The window object itself is activated with its background hidden, which leaves the
            // pick prompt as the visible part.
            mWndObject.SetActive(true);
            mSpriteBackground.gameObject.SetActive(false);
            mPickPromptWidget.gameObject.SetActive(true);
            // The arrow is placed 50 local units from the prompt along the player-to-target
            // direction. For example, a direction of (0,1,0) puts it 50 units above the prompt.
            mPick_Arrow.transform.localPosition = mPick_Prompt.transform.localPosition + playerToPicDir * 50;

            // The angle is taken from the arrow's offset and applied as a z rotation. For
            // direction (0,1), Atan2 gives π/2, so the arrow turns 90 degrees; for (-1,0) it turns
            // 180.
            Vector3 dir = (mPick_Arrow.transform.localPosition - mPick_Prompt.transform.localPosition).normalized;
            float angle = Mathf.Atan2(dir.y, dir.x);
            float angle2 = angle * Mathf.Rad2Deg;
            mPick_Arrow.transform.localEulerAngles = new Vector3(0, 0, angle2);
        }

        /// <summary>
        /// Undoes ShowPickWeaponPointUI: it hides the pick prompt if it is active, then deactivates
        /// the whole window object.
        /// </summary>
        public void HidePickWeaponPointUI(params object[] param)
        {
            if (mPickPromptWidget.gameObject.activeInHierarchy)
            {
                mPickPromptWidget.gameObject.SetActive(false);
            }

            mWndObject.SetActive(false);
        }

        #endregion
    }
}
