/*
 * Decides which UI controls respond during a numbered tutorial and drives that tutorial forward
 * one step at a time. Progress lives in two values on the GameDataManager singleton: TeachStep,
 * the main stage, and TeachSecondaryStep, a per-stage counter indexed by stage number. After Init,
 * "TeachStepBegin" and "TeachStepEnd" messages reach OnMessage. A begin message runs the handler
 * for the current stage, which acts on that stage's counter and then increments it. An end message
 * moves TeachStep forward. ButtonIsEnabled reads the same two values, so which controls respond
 * changes as the tutorial advances.
 */
namespace BeldeVia
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Has no fields of its own, so the button checks and the step handlers always read the same
    /// progress from GameDataManager.
    /// </summary>
    public sealed class TeachManeger : Singleton<TeachManeger>
    {
        public TeachManeger()
        {
        }

        /// <summary>
        /// Looks up the control name in a fixed table of rules on the current TeachStep. Names that
        /// are not in the table fall through to false. The three lock-guarded buttons may also open
        /// a prompt while refusing the click.
        /// </summary>
        public bool ButtonIsEnabled(string name, WindowItem item = null)
        {
            int step = Singleton<GameDataManager>.Instance.TeachStep;
            switch (name)
            {
                case "Button_CommonLevel":
                    // Allowed from stage 2 on, except on the listed stages. For example, step 2
                    // gives true, step 4 gives false and step 20 gives true.
                    return step >= 2 && step != 4 && step != 6 && step != 11 && step != 9 && step != 13 && step != 15 && step != 16;

                case "Button_EndlessLevel":
                    // Needs stage 11 or later, so step 12 gives true while steps 10 and 13 give
                    // false.
                    return step >= 11 && step != 13 && step != 15 && step != 16;

                case "Button_Role":
                    return step >= 3 && step != 4 && step != 6 && step != 11 && step != 9 && step != 15 && step != 16;

                case "Button_Weapon":
                    return step >= 3 && step != 11 && step != 13 && step != 15 && step != 16;

                case "Button_Pay":
                case "Button_Gift":
                case "Button_MoreGift":
                case "Button_Set":
                case "Button_Task":
                case "Button_Gold":
                case "Button_Ranking":
                case "Button_Gift_1":
                case "Button_Gift_2":
                case "Button_Gift_3":
                case "Button_Sign":
                case "Button_Award#0":
                case "Button_Award#1":
                case "Button_VideoAd":
                    // All of these share the main-menu rule. It matches Button_CommonLevel except
                    // that stage 2 is also refused.
                    return IsMainMenuFree(step);

                case "Button_Lottery":
                    // Stage 15 itself is allowed because that stage walks the player into the
                    // lottery. Stage 16 is refused.
                    if (step >= 15 && step != 16)
                    {
                        return true;
                    }
                    // The listed stages are the ones that have their own finger guidance. On
                    // those, the click is refused silently rather than with a prompt.
                    if (step != 2 && step != 4 && step != 6 && step != 9 && step != 11 && step != 13 && step != 16)
                    {
                        // Fetches localized text by key and replaces each "$" with "15" before
                        // showing it. The equipment and backpack cases below build the same text.
                        this.Prompt(Localization.Get("1350019").Replace("$", "15"));
                    }
                    return false;

                case "Button_Equipment":
                    if (step >= 16)
                    {
                        return true;
                    }
                    if (step != 2 && step != 4 && step != 6 && step != 9 && step != 11 && step != 13 && step != 15)
                    {
                        this.Prompt(Localization.Get("1350019").Replace("$", "15"));
                    }
                    return false;

                case "Button_Backpack":
                    // Strictly after stage 16, because stage 16 unlocks the backpack only as its
                    // last sub-step.
                    if (step > 16)
                    {
                        return true;
                    }
                    if (step != 2 && step != 4 && step != 6 && step != 9 && step != 11 && step != 13 && step != 15 && step != 16)
                    {
                        this.Prompt(Localization.Get("1350019").Replace("$", "15"));
                    }
                    return false;

                case "Button_Level":
                case "Button_LevelReturn":
                case "Button_LevelRight":
                case "Button_LevelReadyReturn":
                case "Button_Buy#0":
                case "Button_Buy#1":
                case "Button_Buy#2":
                    return step >= 3;

                case "Button_LevelBegin":
                    return step >= 2;

                case "Button_Fight":
                    // At stage 2, fighting opens once TeachSecondStep has run three times and
                    // raised TeachSecondaryStep[2] from 0 to 3. From stage 3 on, it is always
                    // allowed.
                    return (step >= 3) || ((step == 2) && (Singleton<GameDataManager>.Instance.TeachSecondaryStep[2] >= 3));

                case "Button_Buy":
                case "Button_Equip":
                case "Button_UnLock":
                case "Button_Select":
                case "Button_UpLvReturn":
                case "Button_SuperUpLv":
                    // Refused only on stage 6, where TeachSixthStep steers the player's clicks in
                    // the weapon window.
                    return step != 6;

                case "Button_Uplv":
                case "Button_CommonUpLv":
                case "Button_seniorchest_btn_tentimes":
                case "Button_TryReturn":
                    return true;

                case "Button_UnLockTry":
                case "Button_Try":
                    // Refused on stages 4 and 9, the two stages that preselect a weapon by
                    // resource ID.
                    return step != 4 && step != 9;

                case "Button_Return":
                    return step >= 11;

                case "Button_next":
                case "Button_pre":
                case "Button_normalchest_btn_onetimes":
                case "Button_seniorchest_btn_onetimes":
                case "Button_close":
                    // Refused only during stage 15, while the lottery walkthrough is running.
                    return step != 15;

                case "Button_Close":
                case "Button_Left":
                case "Button_Right":
                case "Sprite_Lock":
                    // Requires the whole tutorial through stage 16 to have ended.
                    return step > 16;

                case "Button_SpeedRole":
                case "Button_ScopeRole":
                case "Button_SnipeRole":
                case "Button_NearRole":
                case "Button_Prop":
                case "Button_Attack":
                case "Button_Roll":
                case "Button_CarrierSkill":
                case "Button_Pause":
                case "Button_BuyWeapon":
                case "Button_BuyGift":
                case "Button_PlayVideo#0":
                case "Button_PlayVideo#1":
                case "Button_PlayVideo#2":
                case "Button_Reload":
                case "Button_WeaponSelectList_1":
                case "Button_WeaponSelectList_2":
                case "Button_WeaponSelectList_3":
                case "Sprite_ShowWeaponList":
                case "Sprite_HideWeaponList":
                case "Button_OK":
                case "Button_QuickSwitchWeapon":
                case "Button_OKK":
                case "Button_PropBomb":
                    // Locks the combat controls while a prop hint from stage 3 or 5 is showing.
                    // Stage 7 leaves them usable, so at stage 7 the one free prop button is
                    // Button_PropBomb.
                    return !IsPropStepActive(step, 3) && !IsPropStepActive(step, 5);

                case "Button_PropAddHp":
                    // At stage 3 with its hint showing, this is the one prop button left enabled.
                    return !IsPropStepActive(step, 5) && !IsPropStepActive(step, 7);

                case "Button_PropAddBullet":
                    // At stage 5 with its hint showing, this is the one prop button left enabled.
                    return !IsPropStepActive(step, 3) && !IsPropStepActive(step, 7);
            }
            return false;
        }

        /// <summary>
        /// Identical to the Button_CommonLevel rule except that it starts at stage 3 instead of 2.
        /// </summary>
        private static bool IsMainMenuFree(int step)
        {
            return step >= 3 && step != 4 && step != 6 && step != 11 && step != 9 && step != 13 && step != 15 && step != 16;
        }

        /// <summary>
        /// True while TeachSecondaryStep[teachStep] is 1 or 2. After the first begin message,
        /// TeachThirdStep, TeachFifthStep and TeachSeventhStep leave that counter at 2 with time
        /// paused, and the next begin message moves it to 3. So the check covers exactly the paused
        /// hint.
        /// </summary>
        private static bool IsPropStepActive(int step, int teachStep)
        {
            return (step == teachStep) && ((Singleton<GameDataManager>.Instance.TeachSecondaryStep[teachStep] == 1) || (Singleton<GameDataManager>.Instance.TeachSecondaryStep[teachStep] == 2));
        }

        /// <summary>
        /// Reuses an open prompt window by replacing its text and restarting its tween. Otherwise
        /// it opens the window first and then sets the label.
        /// </summary>
        private void Prompt(string text)
        {
            if (Window<WndCostPrompt>.Exist)
            {
                Window<WndCostPrompt>.Instance.LabelPrompt.text = text;
                Window<WndCostPrompt>.Instance.ReastTween();
            }
            else
            {
                Window<WndCostPrompt>.Instance.Open(true);
                Window<WndCostPrompt>.Instance.LabelPrompt.text = text;
            }
        }

        /// <summary>
        /// Both messages go to the same handler, which tells them apart by name. Until this runs,
        /// the SendStep methods post messages that nothing here receives.
        /// </summary>
        public void Init()
        {
            Singleton<MsgManager>.Instance.Register("TeachStepBegin", new DelegateMsgHandler(this.OnMessage));
            Singleton<MsgManager>.Instance.Register("TeachStepEnd", new DelegateMsgHandler(this.OnMessage));
        }

        /// <summary>
        /// Makes sure the tutorial window is open before any stage handler calls ShowFingerPos on
        /// it. The handlers for stages 8, 10, 12 and 14 are empty, and a TeachStep outside 1 to 16
        /// only opens the window.
        /// </summary>
        private void HandleStepBegin()
        {
            if (!Window<WndTeachSecond>.Exist)
            {
                Window<WndTeachSecond>.Instance.Open(true);
            }
            int teachStep = Singleton<GameDataManager>.Instance.TeachStep;
            if (teachStep == 1)
            {
                this.TeachFirstStep();
            }
            else if (teachStep == 2)
            {
                this.TeachSecondStep();
            }
            else if (teachStep == 3)
            {
                this.TeachThirdStep();
            }
            else if (teachStep == 4)
            {
                this.TeachFourthStep();
            }
            else if (teachStep == 5)
            {
                this.TeachFifthStep();
            }
            else if (teachStep == 6)
            {
                this.TeachSixthStep();
            }
            else if (teachStep == 7)
            {
                this.TeachSeventhStep();
            }
            else if (teachStep == 8)
            {
                this.TeachEighthStep();
            }
            else if (teachStep == 9)
            {
                this.TeachNinthStep();
            }
            else if (teachStep == 10)
            {
                this.TeachTenthStep();
            }
            else if (teachStep == 11)
            {
                this.TeachEleventhStep();
            }
            else if (teachStep == 12)
            {
                this.TeachTwelfthStep();
            }
            else if (teachStep == 13)
            {
                this.TeachThirteenthStep();
            }
            else if (teachStep == 14)
            {
                this.TeachFourteenthStep();
            }
            else if (teachStep == 15)
            {
                this.TeachFifteenthStep();
            }
            else if (teachStep == 16)
            {
                this.TeachSixteenthStep();
            }
        }

        /// <summary>
        /// Two stages need extra work before advancing. Stage 0 saves account data and sends
        /// "EnterMainCity", and stage 1 closes the advertisement window that TeachFirstStep opened.
        /// Every call then increments TeachStep.
        /// </summary>
        private void HandleStepEnd()
        {
            int teachStep = Singleton<GameDataManager>.Instance.TeachStep;
            if (teachStep == 0)
            {
                Singleton<GameDataManager>.Instance.SaveAccountData();
                Message msg = new Message("EnterMainCity");
                Singleton<MsgManager>.Instance.SendMessage(msg);
            }
            else if (teachStep == 1)
            {
                Window<WndAdvertisement>.Instance.Close();
            }
            Singleton<GameDataManager>.Instance.TeachStepIncrease();
            Debug.Log(Singleton<GameDataManager>.Instance.TeachStep);
        }

        /// <summary>
        /// A null name or any other message name is ignored.
        /// </summary>
        public void OnMessage(Message msg)
        {
            string name = msg.Name;
            if (name != null)
            {
                if (!(name == "TeachStepBegin"))
                {
                    if (name != "TeachStepEnd")
                    {
                        return;
                    }
                    this.HandleStepEnd();
                }
                else
                {
                    this.HandleStepBegin();
                }
            }
        }

        /// <summary>
        /// Posts a begin message only if the caller's stage is the current one. For example, with
        /// TeachStep at 3, calling with 5 does nothing. Nothing is posted once TeachStep reaches
        /// GameDataManager.MaxTeachStep.
        /// </summary>
        public void SendStepBeginMsg(int step)
        {
            if (Singleton<GameDataManager>.Instance.TeachStep < GameDataManager.MaxTeachStep)
            {
                if (Singleton<GameDataManager>.Instance.TeachStep == step)
                {
                    Message msg = new Message("TeachStepBegin");
                    Singleton<MsgManager>.Instance.SendMessage(msg);
                }
            }
        }

        /// <summary>
        /// Same as the single-step overload, but any entry matching the current stage is enough. An
        /// empty array posts nothing, and a null array throws on steps.Length.
        /// </summary>
        public void SendStepBeginMsg(int[] steps)
        {
            if (Singleton<GameDataManager>.Instance.TeachStep < GameDataManager.MaxTeachStep)
            {
                bool flag = false;
                for (int i = 0; i < steps.Length; i++)
                {
                    if (Singleton<GameDataManager>.Instance.TeachStep == steps[i])
                    {
                        flag = true;
                        break;
                    }
                }
                if (flag)
                {
                    Message msg = new Message("TeachStepBegin");
                    Singleton<MsgManager>.Instance.SendMessage(msg);
                }
            }
        }

        /// <summary>
        /// Unlike the begin overloads, this does not check which stage is current. Every call below
        /// MaxTeachStep advances TeachStep by one.
        /// </summary>
        public void SendStepEndMsg()
        {
            if (Singleton<GameDataManager>.Instance.TeachStep < GameDataManager.MaxTeachStep)
            {
                Message msg = new Message("TeachStepEnd");
                Singleton<MsgManager>.Instance.SendMessage(msg);
            }
        }

        /// <summary>
        /// Reports the counter's value before incrementing it. For example, index 3 holding 1
        /// reports "3" and "1", and then the counter becomes 2.
        /// </summary>
        public void AddSecondStep(int index)
        {
            DataStatisticOperator.OnTutorialNew(index.ToString(), Singleton<GameDataManager>.Instance.TeachSecondaryStep[index].ToString());
            Singleton<GameDataManager>.Instance.TeachSecondaryStep[index]++;
        }

        /// <summary>
        /// Stage 1 ignores the sub-step counter. It shows an advertisement widget whose discount
        /// comes from AwardCurTime[1], truncated to int, and hides the finger. The step ends later,
        /// when HandleStepEnd closes that window.
        /// </summary>
        private void TeachFirstStep()
        {
            Window<WndAdvertisement>.Instance.Open(true);
            Window<WndAdvertisement>.Instance.ShowWidget("Widget_Ad#0", true, null);
            Window<WndAdvertisement>.Instance.SetDiscount((int) Singleton<GameDataManager>.Instance.AwardCurTime[1], 0);
            Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
            DataStatisticOperator.OnTutorialNew("1", "0");
        }

        private void TeachSecondStep()
        {
            // The finger position equals the counter, 0 to 2. The fourth call, with the counter at
            // 3, only increments it.
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[2])
            {
                case 0:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(0, true);
                    break;

                case 1:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(1, true);
                    break;

                case 2:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(2, true);
                    break;
            }
            this.AddSecondStep(2);
        }

        private void TeachThirdStep()
        {
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[3])
            {
                // Jumps straight from sub-step 0 to sub-step 1 in the same call. The return keeps
                // the outer AddSecondStep from running a second time, so the counter ends at 2,
                // not 3.
                case 0:
                    this.AddSecondStep(3);
                    this.TeachThirdStep();
                    return;

                case 1:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(3, true);
                    // Pauses the game while the prop hint is shown. Sub-step 2 restores timeScale
                    // 1 on the next begin message; without it, gameplay would stay frozen.
                    Time.timeScale = 0f;
                    break;

                case 2:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                    Singleton<GameDataManager>.Instance.AddProp(0, 1);
                    Time.timeScale = 1f;
                    break;
            }
            this.AddSecondStep(3);
        }

        private void TeachFourthStep()
        {
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[4])
            {
                case 0:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(4, true);
                    break;

                case 1:
                {
                    Window<WndTeachSecond>.Instance.ShowFingerPos(5, true);
                    // Selects this weapon in the weapon window so the finger at position 5 points
                    // at the chosen item.
                    ItemWeapon weaponItem = WndWeapon.Instance.GetItemWeaponForResID("WQ02001");
                    weaponItem.SelectWeaponItem();
                    break;
                }
                case 2:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                    // Calls HandleStepEnd directly instead of posting a message, so TeachStep
                    // moves to 5 within this call. The AddSecondStep below still raises
                    // TeachSecondaryStep[4] to 3.
                    this.HandleStepEnd();
                    break;
            }
            this.AddSecondStep(4);
        }

        private void TeachFifthStep()
        {
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[5])
            {
                case 0:
                    this.AddSecondStep(5);
                    this.TeachFifthStep();
                    return;

                case 1:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(6, true);
                    Time.timeScale = 0f;
                    break;

                case 2:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                    Singleton<GameDataManager>.Instance.AddProp(1, 1);
                    Time.timeScale = 1f;
                    break;
            }
            this.AddSecondStep(5);
        }

        private void TeachSixthStep()
        {
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[6])
            {
                case 0:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(7, true);
                    break;

                case 1:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(8, true);
                    // Freezes the weapon list while finger 8 is shown. Sub-step 2 re-enables it on
                    // the next begin message.
                    WndWeapon.Instance.ScrollViewWepaon.enabled = false;
                    break;

                case 2:
                    WndWeapon.Instance.ScrollViewWepaon.enabled = true;
                    Window<WndTeachSecond>.Instance.ShowFingerPos(9, true);
                    break;

                case 3:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                    this.HandleStepEnd();
                    break;
            }
            this.AddSecondStep(6);
        }

        /// <summary>
        /// True only between the third and fourth begin messages of stage 6, while finger 9 is
        /// shown. TeachSixthStep has raised the counter to 3 but has not yet ended the stage.
        /// </summary>
        public bool CheckTeachSixthStepAndFreeLevelUp()
        {
            return (Singleton<GameDataManager>.Instance.TeachStep.Equals(6) && Singleton<GameDataManager>.Instance.TeachSecondaryStep[6].Equals(3));
        }

        private void TeachSeventhStep()
        {
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[7])
            {
                case 0:
                    this.AddSecondStep(7);
                    this.TeachSeventhStep();
                    return;

                case 1:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(10, true);
                    Time.timeScale = 0f;
                    break;

                case 2:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                    Singleton<GameDataManager>.Instance.AddProp(2, 1);
                    Time.timeScale = 1f;
                    break;
            }
            this.AddSecondStep(7);
        }

        private void TeachEighthStep()
        {
        }

        private void TeachNinthStep()
        {
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[9])
            {
                case 0:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(11, true);
                    break;

                case 1:
                {
                    Window<WndTeachSecond>.Instance.ShowFingerPos(12, true);
                    ItemWeapon weaponItem = WndWeapon.Instance.GetItemWeaponForResID("WQ04002");
                    weaponItem.SelectWeaponItem();
                    break;
                }
                case 2:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                    this.HandleStepEnd();
                    break;
            }
            this.AddSecondStep(9);
        }

        private void TeachTenthStep()
        {
        }

        private void TeachEleventhStep()
        {
            // Two guided clicks, at finger positions 13 and 14, and then the third begin message
            // ends stage 11.
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[11])
            {
                case 0:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(13, true);
                    break;

                case 1:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(14, true);
                    break;

                case 2:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                    this.HandleStepEnd();
                    break;
            }
            this.AddSecondStep(11);
        }

        private void TeachTwelfthStep()
        {
        }

        private void TeachThirteenthStep()
        {
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[13])
            {
                case 0:
                    // If role "5" is already unlocked, the stage ends on its first begin message.
                    // The counter is still incremented below.
                    if (Singleton<GameDataManager>.Instance.RoleIsUnLock("5"))
                    {
                        Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                        this.HandleStepEnd();
                    }
                    else
                    {
                        Window<WndTeachSecond>.Instance.ShowFingerPos(15, true);
                    }
                    break;

                case 1:
                {
                    ItemRole roleItem = Window<WndRole>.Instance.GetItemRoleForResID("5");
                    roleItem.SelectRoleItem();
                    UIScrollView scrollView = Window<WndRole>.Instance.ScrollViewRole;
                    // Moves the role list to a fixed position and clip offset before showing
                    // finger 16 over the selected role.
                    scrollView.transform.localPosition = new Vector3(429f, 313f, 0f);
                    scrollView.panel.clipOffset = new Vector2(0f, -335f);
                    Window<WndTeachSecond>.Instance.ShowFingerPos(16, true);
                    break;
                }
                case 2:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                    this.HandleStepEnd();
                    break;
            }
            this.AddSecondStep(13);
        }

        private void TeachFourteenthStep()
        {
        }

        private void TeachFifteenthStep()
        {
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[15])
            {
                case 0:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(17, true);
                    // Hides the lottery lock sprite, which matches ButtonIsEnabled allowing
                    // Button_Lottery from stage 15.
                    WndMain.Instance.Sprite_LotteryLock.gameObject.SetActive(false);
                    break;

                case 1:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(18, true);
                    break;

                case 2:
                    Window<WndLuckDraw>.Instance.Hide();
                    Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                    WndMain.Instance.Sprite_EquipLock.gameObject.SetActive(false);
                    // Ending first moves TeachStep to 16, so the begin call right after runs
                    // TeachSixteenthStep at once, without waiting for another message.
                    this.HandleStepEnd();
                    this.HandleStepBegin();
                    break;
            }
            this.AddSecondStep(15);
        }

        /// <summary>
        /// True only between the second and third begin messages of stage 15, while finger 18 is
        /// shown.
        /// </summary>
        public bool CheckTeachFifteenthStepAndFreeLottery()
        {
            return (Singleton<GameDataManager>.Instance.TeachStep.Equals(15) && Singleton<GameDataManager>.Instance.TeachSecondaryStep[15].Equals(2));
        }

        private void TeachSixteenthStep()
        {
            switch (Singleton<GameDataManager>.Instance.TeachSecondaryStep[16])
            {
                case 0:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(19, true);
                    break;

                case 1:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(20, true);
                    // Freezes both equipment lists, and sub-step 4 re-enables them. When something
                    // is already equipped, finger 20 is skipped.
                    WndEquipment.Instance.ScrollViewEquipmentList.enabled = false;
                    WndEquipment.Instance.ScrollViewEquipment.enabled = false;
                    if (Singleton<GameDataManager>.Instance.CurEquiped.Count != 0)
                    {
                        // Trace with CurEquiped holding items and the counter at 1: it goes to 2,
                        // the recursive call shows finger 21 and leaves it at 3, and the return
                        // stops a further increment.
                        this.AddSecondStep(16);
                        this.TeachSixteenthStep();
                        return;
                    }
                    break;

                case 2:
                {
                    Window<WndTeachSecond>.Instance.ShowFingerPos(21, true);
                    WndTeachSecond teachWindow = Window<WndTeachSecond>.Instance;
                    // Copies the first slot of BeEquipItems into the tutorial window's own item
                    // display, so the highlighted item matches what is equipped.
                    ItemBeEquip beEquip = WndEquipment.Instance.BeEquipItems[0];
                    teachWindow.EquipID.text = beEquip.EquipID.text;
                    teachWindow.Level.text = beEquip.Level.text;
                    teachWindow.Icon.spriteName = beEquip.Icon.spriteName;
                    teachWindow.Quality.spriteName = beEquip.Quality.spriteName;
                    teachWindow.StarLevel.text = beEquip.StarLevel.text;
                    break;
                }
                case 3:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(22, true);
                    break;

                case 4:
                    Window<WndTeachSecond>.Instance.ShowFingerPos(-1, false);
                    WndEquipment.Instance.ScrollViewEquipmentList.enabled = true;
                    WndEquipment.Instance.ScrollViewEquipment.enabled = true;
                    // Unlocks the backpack sprite and ends the stage, moving TeachStep to 17. From
                    // there, every "step > 16" check in ButtonIsEnabled passes.
                    WndMain.Instance.Sprite_BackpackLock.gameObject.SetActive(false);
                    this.HandleStepEnd();
                    break;
            }
            this.AddSecondStep(16);
        }
    }
}
