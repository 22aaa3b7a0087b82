/*
 * Builds a settings screen with three on/off switches for music, sound effects and manual
 * skill-and-aim release, plus test inputs for jumping to a level, granting items, setting
 * newbie-guide progress, logging into servers and uploading or downloading saved game data. OnOpen
 * looks up the widgets by child name and hides four labels. OnShow paints the switches from the
 * audio and game-data managers, and OnClicked dispatches on the clicked object's name. Most
 * outcomes end in the shared prompt window, which most paths open first if it does not exist yet,
 * then configure and show. SetOptionButton and SetSwitch are small helpers that restyle sprites
 * and labels for a selected or toggled state.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace BeldeVia
{
    /// <summary>
    /// Keeps one option tab's collider, highlight sprite, label and optional icon together, so
    /// Select can restyle all of them at once for the chosen or unchosen state.
    /// </summary>
    public class SetOptionButton
    {
        private BoxCollider mButton;
        private UISprite mSprite;
        private UILabel mLabel;

        private UISprite mSpriteIcon;
        /// <summary>
        /// Base sprite name for the icon. Select appends 1 or 2 to it, so a prefix of "tab" gives
        /// "tab2" when selected and "tab1" otherwise, and a null prefix yields just "2" or "1".
        /// </summary>
        private string mPrefix;
        

        public SetOptionButton(BoxCollider button, UISprite sprite, UILabel label, UISprite spriteIcon = null, string prefix = null)
        {
            this.mButton = button;
            this.mSprite = sprite;
            this.mLabel = label;
            this.mSpriteIcon = spriteIcon;
            this.mPrefix = prefix;

            // Starts with the highlight hidden, but the label color and icon name stay as they are
            // until Select is first called.
            mSprite.gameObject.SetActive(false);
        }

        public UILabel LabelTips
        {
            get
            {
                return this.mLabel;
            }
        }


        /// <summary>
        /// Selecting disables the collider so the chosen option cannot be clicked again, shows the
        /// highlight and darkens the label. Deselecting reverses each of these and turns the label
        /// white. The icon is touched only when one was supplied.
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

    /// <summary>
    /// Its widget fields stay null until OnOpen assigns them, so OnShow and OnClicked depend on
    /// OnOpen having run first.
    /// </summary>
    public class WndSettingSet : Window<WndSettingSet>
    {
        #region 图片

        /// <summary>
        /// Created in OnOpen. Each switch is drawn as on when music is not muted, when effects are
        /// not muted, and when skill-and-aim release is not manual, respectively.
        /// </summary>
        private SetSwitch mMusicSetSwitch;
        private SetSwitch mAudioSetSwitch;
        private SetSwitch mSkillAndAimSetSwitch;

        #endregion

        #region 作弊关卡号

        private UILabel mLabel_LevelSelect;

        #endregion

        #region 作弊物品

        private UILabel mLabel_GetItem;


        #endregion

        #region

        private UILabel mLabel_LoginServer;

        #endregion

        #region 新手教学测试ID

        private UILabel mLabel_TestNoviceGuide;

        #endregion

        #region

        /// <summary>
        /// Free-text inputs that are read only when their buttons are clicked: the level ID, the
        /// item spec, the login name and password, and the newbie-guide pair.
        /// </summary>
        private UIInput mInput_ID;

        private UIInput mInput_ItemId;

        private UIInput mInput_UserID;

        private UIInput mInput_TestNoviceGuide;

        private UIInput mInput_Password;

        /// <summary>
        /// Both buttons are disabled together before an upload or download starts.
        /// </summary>
        private UIButton mButton_Download;

        private UIButton mButton_Upload;

        #endregion




        public override string PrefabName
        {
            get
            {
                return "WndSettingSet";
            }
        }

        protected override bool OnOpen()
        {
            // The first sprite is the groove background and the second the sliding ball, matching
            // the order SetSwitch takes them.
            mMusicSetSwitch = new SetSwitch(Sprite("Sprite_Music"), Sprite("Sprite_MusicBall"));
            mAudioSetSwitch = new SetSwitch(Sprite("Sprite_Audio"), Sprite("Sprite_AudioBall"));
            mSkillAndAimSetSwitch = new SetSwitch(Sprite("Sprite_Aim"), Sprite("Sprite_AimBall"));

            mLabel_TestNoviceGuide = Label("Label_TestNoviceGuide");
            mInput_TestNoviceGuide = Input("Input_TestNoviceGuide");

            mLabel_LevelSelect = Label("Label_LevelSelect");
            mInput_ID = Input("Input_ID");

            mInput_ItemId = Input("Input_ItemId");
            mLabel_GetItem = Label("Label_GetItem");

            mLabel_LoginServer = Label("Label_LoginServer");
            mInput_UserID = Input("Input_UserID");
            mInput_Password = Input("Input_Password");


            mButton_Download = this.UButton("Button_Download");
            mButton_Upload = this.UButton("Button_UpLoad");



            // Only the four labels are hidden; their input fields stay as the prefab sets them.
            this.mLabel_LevelSelect.gameObject.SetActive(false);
            this.mLabel_GetItem.gameObject.SetActive(false);
            this.mLabel_LoginServer.gameObject.SetActive(false);
            this.mLabel_TestNoviceGuide.gameObject.SetActive(false);

            return true;
        }

        protected override bool OnShow()
        {
            // Repaints the switches from the managers each time OnShow runs, so changes made
            // elsewhere while the window was hidden are picked up. Each switch reads on when its
            // matching flag is false.
            mMusicSetSwitch.ActionSwitch(!Singleton<AudioManager>.Instance.MuteOfMusic);
            mAudioSetSwitch.ActionSwitch(!Singleton<AudioManager>.Instance.MuteOfAudioEffect);
            mSkillAndAimSetSwitch.ActionSwitch(!Singleton<GameDataManager>.Instance.IsManualReleaseSkillAndAim);
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            // Dispatches on the clicked GameObject's name, so each case string must equal the
            // child's name. Names with no matching case are ignored.
            switch (go.name)
            {
                case "Button_Music":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", AudioType.Audio_EFFECT_UI);
                    // Flips only the music mute and passes the effect mute through unchanged. The
                    // switch is then redrawn from the mute flag read after the call, so it shows
                    // whatever state SetAudioControl leaves.
                    Singleton<GameDataManager>.Instance.SetAudioControl(!Singleton<AudioManager>.Instance.MuteOfMusic, Singleton<AudioManager>.Instance.MuteOfAudioEffect);
                    mMusicSetSwitch.ActionSwitch(!Singleton<AudioManager>.Instance.MuteOfMusic);
                    break;

                case "Button_Audio":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", AudioType.Audio_EFFECT_UI);
                    // Mirrors the music case: the music mute is passed through and only the effect
                    // mute is flipped.
                    Singleton<GameDataManager>.Instance.SetAudioControl(Singleton<AudioManager>.Instance.MuteOfMusic, !Singleton<AudioManager>.Instance.MuteOfAudioEffect);
                    mAudioSetSwitch.ActionSwitch(!Singleton<AudioManager>.Instance.MuteOfAudioEffect);
                    break;

                case "Button_Aim":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", AudioType.Audio_EFFECT_UI);
                    // Toggles the manual flag in place. The switch shows on when the flag is now
                    // false, so turning manual release on moves the ball left.
                    Singleton<GameDataManager>.Instance.IsManualReleaseSkillAndAim = !Singleton<GameDataManager>.Instance.IsManualReleaseSkillAndAim;
                    mSkillAndAimSetSwitch.ActionSwitch(!Singleton<GameDataManager>.Instance.IsManualReleaseSkillAndAim);
                    break;

                case "Button_Language":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", AudioType.Audio_EFFECT_UI);
                    WndLanguage.Instance.Show();
                    break;

                case "Button_Ok":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", AudioType.Audio_EFFECT_UI);
                    // The typed text is either the literal "level_test", which selects that level
                    // by name, or a numeric level ID. Anything else, including empty text, makes
                    // Convert.ToInt32 throw a FormatException before the game state changes.
                    var str = this.mInput_ID.label.text;

                    if (str == "level_test")
                    {
                        Data.Global.LevelName = "level_test";
                    }
                    else
                    {
                        Data.Global.LevelID = Convert.ToInt32(str);
                    }

                    // Replaces the drop list with an empty one and resets the game manager before
                    // switching to the play state, so the level starts with no earlier drop data.
                    Singleton<DropItemManager>.Instance.DropData = new List<ItemMapCell>();
                    GameManager.Instance.Reset();
                    Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_Play);
                    break;

                case "Button_GetItem":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", AudioType.Audio_EFFECT_UI);
                    this.OnClickGetItem();
                    break;

                case "Button_Facebook":
                    {
                        // Shares a fixed link with a title and description; the result comes back
                        // to FaceBookShareCallback.
                        FBControlManager.ShareData frdata = new FBControlManager.ShareData()
                        {
                            ContentUrl = "https://share.example/game",
                            ContentTitle = "Guns X Zombies 2 worldwar",
                            ContentDescription = "This is a good game.",
                            FbCallBack = FaceBookShareCallback,
                            ShareType = FBControlManager.EFBShareType.Share_Link
                        };

                        Singleton<FBControlManager>.Instance.ShareToFacebook(frdata);
                        break;
                    }
                case "Button_Login":
                    {
                        // Logs in in two stages. It first reaches the directory server with the
                        // typed user ID and password. Only on success does it reach the game
                        // server, and after that it requests an ID and passes SendVerify to run
                        // the authentication check. Each failure code from either stage picks its
                        // own prompt text.
                        Singleton<GameLoginManager>.Instance.LoginDirServer(mInput_UserID.label.text, mInput_Password.label.text, ret =>
                        {
                            if (ret == PB.e_return_code.ret_success)
                            {
                                Debug.Log("连接Dir服务器成功!");
                                Singleton<GameLoginManager>.Instance.LoginGameServer(r =>
                                {
                                    if (r == PB.e_return_code.ret_success)
                                    {
                                        Debug.Log("连接Game服务器成功!");
                                        Singleton<AccountDataManager>.Instance.RequestId(SendVerify);
                                    }
                                    else
                                    {
                                        // Only the overtime code gets its own message; every other
                                        // game-server failure shares one prompt.
                                        if (r == PB.e_return_code.ret_offline_wait_overtime)
                                        {
                                            Debug.Log("连接Game服务器超时");
                                            this.OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140055"));
                                        }
                                        else
                                        {
                                            Debug.Log("连接Game服务器失败.");
                                            this.OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140056"));
                                        }
                                    }
                                });
                            }
                            else
                            {
                                if (ret == PB.e_return_code.ret_offline_wait_overtime)
                                {
                                    Debug.Log("连接Dir服务器超时");
                                    this.OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140053"));
                                }
                                else if (ret == PB.e_return_code.ret_host_illegal_player)
                                {
                                    Debug.Log("非法用户.");
                                    // The box is configured directly rather than through
                                    // OpenPromptBox, so both of its actions can call
                                    // Helper.SendMailForAndroid instead of just hiding the box.
                                    if (!WndPromptBox.Exist)
                                    {
                                        WndPromptBox.Instance.Open(true);
                                    }

                                    WndPromptBox.Instance.SettingPanel(
                                        Localization.Get("1140023"),
                                        Localization.Get("1000051"),
                                        () => { Helper.SendMailForAndroid(@"GUNS X ZOMBIES 2 Feedback", string.Empty, @"feedback@studio.example", true); }
                                        , () => { Helper.SendMailForAndroid(@"GUNS X ZOMBIES 2 Feedback", string.Empty, @"feedback@studio.example", true); }
                                        , "确定");
                                    WndPromptBox.Instance.Show();
                                }
                                else if (ret == PB.e_return_code.ret_version_error)
                                {
                                    Debug.Log("请更新最新版本");
                                    // Records the version mismatch on the login manager. Both
                                    // prompt actions open the listing URL and then quit the
                                    // application.
                                    Singleton<GameLoginManager>.Instance.VerDiff = true;
                                    if (!WndPromptBox.Exist)
                                    {
                                        WndPromptBox.Instance.Open(true);
                                    }
                                    WndPromptBox.Instance.SettingPanel(
                                        Localization.Get("1140023"),
                                        Localization.Get("1000050"),
                                        () =>
                                        {
                                            Application.OpenURL("https://play.google.com/store/apps/details?id=com.MelreNix.BeldeViaGoogleBilling&hl=en");
                                            Application.Quit();
                                        },
                                        () =>
                                        {
                                            Application.OpenURL("https://play.google.com/store/apps/details?id=com.MelreNix.BeldeViaGoogleBilling&hl=en");
                                            Application.Quit();
                                        }
                                        , "确定");
                                    WndPromptBox.Instance.Show();
                                }
                                else
                                {
                                    Debug.Log("连接Dir服务器失败.");
                                    this.OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140054"));
                                }
                            }
                        });
                        break;
                    }
                case "Button_Download":
                    this.OnDownloadClick();
                    break;
                case "Button_UpLoad":
                    this.OnUploadClick();
                    break;
                case "Button_TestNoviceGuide":
                    {
                        // Expects "index,flag"; for example "3,12" sets WaitPassLevelIDIndex to 3
                        // and NewbieCourseFlagData to 12. Any other number of comma-separated
                        // parts is ignored, a non-integer part makes int.Parse throw, and spaces
                        // around each number are accepted by int.Parse.
                        var parts = mInput_TestNoviceGuide.value.Trim().Split(',');
                        if (parts.Length.Equals(2))
                        {
                            Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex = int.Parse(parts[0]);
                            Singleton<GameDataManager>.Instance.NewbieCourseFlagData = int.Parse(parts[1]);
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Asks for confirmation first. Only the OK action disables both transfer buttons, hides
        /// the prompt and starts the upload, whose outcome is reported by one of three callbacks.
        /// The other two actions only hide the box.
        /// </summary>
        private void OnUploadClick()
        {
            var OkAction = new System.Action(() =>
            {
                this.mButton_Download.isEnabled = false;
                this.mButton_Upload.isEnabled = false;
                WndPromptBox.Instance.Hide();
                Singleton<AccountDataManagerHelper>.Instance.UploadGameData(
                    this.SetPlayerDataSuccessed,
                    this.SetPlayerDataUnusual,
                    this.SetPlayerDataFaild);
            });

            if (!WndPromptBox.Exist)
            {
                WndPromptBox.Instance.Open(true);
            }

            WndPromptBox.Instance.SettingPanel(string.Empty, Localization.Get("1000063"), OkAction, this.PromptBoxAction, this.PromptBoxAction, "确定", "取消");
            WndPromptBox.Instance.Show();
        }

        /// <summary>
        /// Each upload callback replaces the prompt content with its own untitled message through
        /// OpenPromptBox.
        /// </summary>
        private void SetPlayerDataFaild()
        {
            this.OpenPromptBox(string.Empty, Localization.Get("1000054"));
        }

        private void SetPlayerDataUnusual()
        {
            this.OpenPromptBox(string.Empty, Localization.Get("1000055"));
        }

        private void SetPlayerDataSuccessed()
        {
            this.OpenPromptBox(string.Empty, Localization.Get("1000056"));
        }

        /// <summary>
        /// Follows the same confirmation flow as OnUploadClick, but OK starts a load whose only
        /// callback is LoadDataSuccess.
        /// </summary>
        private void OnDownloadClick()
        {
            var OkAction = new System.Action(() =>
            {
                this.mButton_Download.isEnabled = false;
                this.mButton_Upload.isEnabled = false;
                WndPromptBox.Instance.Hide();

                Singleton<AccountDataManagerHelper>.Instance.LoadGameData(this.LoadDataSuccess);
            });

            if (!WndPromptBox.Exist)
            {
                WndPromptBox.Instance.Open(true);
            }

            WndPromptBox.Instance.SettingPanel(string.Empty, Localization.Get("1000057"), OkAction, this.PromptBoxAction, this.PromptBoxAction, "确定", "取消");
            WndPromptBox.Instance.Show();
        }

        private void OnDownloadClickTimerEnd(params object[] obj)
        {
            this.mButton_Download.isEnabled = true;
        }

        private void OnUploadClickTimerEnd(params object[] obj)
        {
            this.mButton_Upload.isEnabled = true;
        }

        public void ResetUploadAndDownloadBtnState()
        {}

        /// <summary>
        /// Applies downloaded data to the UI. It resets local data first, so the role and weapon
        /// IDs read afterwards for the UI_ChangeRole message are the post-reset values. It then
        /// tells the menu to refresh.
        /// </summary>
        private void LoadDataSuccess(PB.HC_GET_PLAYER_DATA obj)
        {
            Singleton<GameDataManager>.Instance.ResetLocalData();

            var argsr = new Message("RefreshWndMenu");
            Singleton<MsgManager>.Instance.PostMessage(argsr);

            Message args = new Message("UI_ChangeRole");
            args.AddArg("ID", Singleton<GameDataManager>.Instance.CurRoleID);
            args.AddArg("WeaponID", Singleton<GameDataManager>.Instance.CurWeaponID);
            Singleton<MsgManager>.Instance.PostMessage(args);
        }

        private void FaceBookShareCallback(Facebook.Unity.IResult result)
        {
            string resultText = string.Empty;
            string resultInfo = string.Empty;
            if (result == null)
            {
                resultInfo = "Null Response\n";
                return;
            }

            if (!string.IsNullOrEmpty(result.Error))
            {
                resultText = "Error - Check log for details";
                resultInfo = "Error Response:\n" + result.Error;
            }
            else if (result.Cancelled)
            {
                resultText = "Cancelled - Check log for details";
                resultInfo = "Cancelled Response:\n" + result.RawResult;
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                resultText = "Success - Check log for details";
                resultInfo = "Success Response:\n" + result.RawResult;
            }
            else
            {
                resultInfo = "Empty Response\n";
            }
        }

        /// <summary>
        /// Final step of the login chain. It is passed to RequestId once the game server accepts,
        /// and it asks for an authentication check whose three outcomes only write to the log.
        /// </summary>
        private void SendVerify()
        {
            Singleton<AccountDataManagerHelper>.Instance.CheckPlayerAuthen(this.VerifySucceed, this.VerifyUnusual, this.VerifyFaild);
        }

        private void VerifySucceed()
        {
            Debug.Log("验证数据正确!");
        }

        private void VerifyUnusual()
        {
            Debug.Log("验证数据异常!");
        }

        private void VerifyFaild()
        {
            Debug.Log("验证数据失败!");
        }

        /// <summary>
        /// Accepts three forms of item input. An exact ID found in the item table adds one of that
        /// item. Otherwise, text with a colon is read as comma-separated id:count pairs, so
        /// "A:3,B:5" adds 3 of A and 5 of B, each shown in its own reward push, and these IDs are
        /// not checked against the table. Anything else shows a not-found prompt.
        /// </summary>
        private void OnClickGetItem()
        {
            var curSelHeroId = mInput_ItemId.label.text;

            if (DataContainer<string, Deploy.ITEM_MAP>.Instance.Contains(curSelHeroId))
            {
                Singleton<GameDataManager>.Instance.AddItemMap(curSelHeroId, 1);
                WndGetGoods.Instance.Push(new List<string>() { curSelHeroId }, new List<int>() { 1 }, false);
            }
            else if (curSelHeroId.Contains(":"))
            {
                // Each pair needs a colon and an unsigned count. A pair without a colon has no
                // second element to index, and a negative or non-numeric count makes uint.Parse
                // throw.
                var lst = curSelHeroId.Split(',');

                for (int i = 0; i < lst.Length; ++i)
                {
                    var strs = lst[i].Split(':');
                    curSelHeroId = strs[0];
                    // The count is parsed as uint for AddItemMap and cast back to int for the
                    // reward display.
                    var num = uint.Parse(strs[1]);
                    Singleton<GameDataManager>.Instance.AddItemMap(curSelHeroId, num);
                    WndGetGoods.Instance.Push(new List<string>() { curSelHeroId }, new List<int>() { (int)num }, false);
                }
            }
            else
            {
                var closeaction = new System.Action(() =>
                {
                    WndPromptBox.Instance.Hide();
                });

                WndPromptBox.Instance.SettingPanel(string.Empty, "没有找到itemid:" + curSelHeroId, closeaction, closeaction, Localization.Get("1250024"));
                WndPromptBox.Instance.Show();
            }
        }

        private void SelectLevel()
        {
        }

        /// <summary>
        /// Shared close action for prompts: it only hides the box and leaves the settings window as
        /// it is.
        /// </summary>
        private void PromptBoxAction()
        {
            WndPromptBox.Instance.Hide();
        }

        /// <summary>
        /// Opens the prompt window on first use, then sets the title and text with a single confirm
        /// button whose actions just hide the box. Later calls reuse the existing window and
        /// overwrite its content.
        /// </summary>
        private void OpenPromptBox(string title, string text)
        {
            if (!WndPromptBox.Exist)
            {
                WndPromptBox.Instance.Open(true);
            }

            WndPromptBox.Instance.SettingPanel(title, text, this.PromptBoxAction, this.PromptBoxAction, "确定");
            WndPromptBox.Instance.Show();
        }
    }

    /// <summary>
    /// Two-sprite toggle in which the groove sprite name and the ball's x position encode the
    /// on/off state.
    /// </summary>
    public class SetSwitch
    {
        private UISprite spriteBg;
        private UISprite spriteBall;

        public SetSwitch(UISprite sBg, UISprite sBall)
        {
            this.spriteBg = sBg;
            this.spriteBall = sBall;
        }

        /// <summary>
        /// On uses groove_1 with the ball at local x = 46; off uses groove_2 with the ball at local
        /// x = -45.
        /// </summary>
        public void ActionSwitch(bool open)
        {
            if (open)
            {
                this.spriteBg.spriteName = "ui_setting_groove_1";
                this.spriteBall.transform.localPosition = new Vector3(46, 0, 0);
            }
            else
            {
                this.spriteBg.spriteName = "ui_setting_groove_2";
                this.spriteBall.transform.localPosition = new Vector3(-45, 0, 0);
            }
        }
    }
}
