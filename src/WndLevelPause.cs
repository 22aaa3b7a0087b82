/*
 * Pauses a level and shows its current state. Showing freezes time, disables the joystick, hides
 * the combat window and fills in time, score, gold and the audio and aim toggles; Continue
 * reverses each of those steps. Quitting goes through a confirmation prompt, then restores time,
 * credits the dropped gold and experience, saves, requests the main city and records the mission
 * end. The audio and manual-aim buttons flip settings and redraw their open and closed sprites
 * from the current values.
 */
using UnityEngine;
using System;

namespace BeldeVia
{
    /// <summary>
    /// 暂停界面WndLevelPause
    /// </summary>
    public class WndLevelPause : Window<WndLevelPause>
    {
        #region 成员变量
        private UILabel mLabel_TimeS;
        private UILabel mLabel_TimeM;
        private UILabel mLabel_Score;
        private UILabel mLabel_Gold;

        private UISprite mSprite_Item0_Icon;
        private UISprite mSprite_Item1_Icon;
        private UISprite mSprite_Item2_Icon;
        private UISprite mSprite_Item3_Icon;

        private UISprite mSprite_Quality0_Icon;
        private UISprite mSprite_Quality1_Icon;
        private UISprite mSprite_Quality2_Icon;
        private UISprite mSprite_Quality3_Icon;

        private UILabel mLabel_Item0_Name;
        private UILabel mLabel_Item1_Name;
        private UILabel mLabel_Item2_Name;
        private UILabel mLabel_Item3_Name;

        private UISprite mSprite_Music_Open;
        private UISprite mSprite_Music_Close;
        private UISprite mSprite_MusicEffect_Open;
        private UISprite mSprite_MusicEffect_Close;
        private UISprite mSprite_Present_Open;
        private UISprite mSprite_Present_Close;
        #endregion

        #region Window必须函数
        public WndLevelPause() { }
        public override string PrefabName { get { return "WndLevelPause"; } }
        protected override bool OnOpen()
        {
            // Only the labels and toggle sprites are looked up here.
            mLabel_TimeS = Label("Label_TimeS");
            mLabel_TimeM = Label("Label_TimeM");
            mLabel_Score = Label("Label_Score");
            mLabel_Gold = Label("Label_Gold");

            mSprite_Music_Open = Sprite("Sprite_MusicOpen");
            mSprite_Music_Close = Sprite("Sprite_MusicClose");
            mSprite_MusicEffect_Open = Sprite("Sprite_MusicEffectOpen");
            mSprite_MusicEffect_Close = Sprite("Sprite_MusicEffectClose");
            mSprite_Present_Open = Sprite("Sprite_PresentOpen");
            mSprite_Present_Close = Sprite("Sprite_PresentClose");
            return true;
        }
        protected override bool OnShow()
        {
            // Button_Continue undoes all three of these steps, and QuitGame also restores the time
            // scale.
            Singleton<InputManager>.Instance.EnableJoystick = false;
            // A time scale of 0 stops time-scaled updates while the pause screen is up.
            Time.timeScale = 0;
            WndCombat.Instance.Hide();
            SetInfo();
            return true;
        }
        #endregion

        #region 事件
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Back": //退出游戏
                    // If the prompt window does not exist it is opened; otherwise the existing one
                    // is shown. In both cases it is set up with the same text and callbacks.
                    if (!Window<WndPromptBox>.Exist)
                    {
                        Window<WndPromptBox>.Instance.Open(true);
                        // The first callback quits and then closes the prompt; the other two only
                        // close it, leaving the pause screen up.
                        Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000042"),
                            () =>
                            {
                                QuitGame();
                                Window<WndPromptBox>.Instance.Close();
                            },
                            () =>
                            {
                                Window<WndPromptBox>.Instance.Close();
                            },
                            () =>
                            {
                                Window<WndPromptBox>.Instance.Close();
                            },
                             Localization.Get("1220025"),
                             Localization.Get("1250025"));
                    }
                    else
                    {
                        Window<WndPromptBox>.Instance.Show();
                        Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000042"),
                            () =>
                            {
                                QuitGame();
                                Window<WndPromptBox>.Instance.Close();
                            },
                            () =>
                            {
                                Window<WndPromptBox>.Instance.Close();
                            },
                            () =>
                            {
                                Window<WndPromptBox>.Instance.Close();
                            },
                             Localization.Get("1220025"),
                             Localization.Get("1250025"));
                    }

                    break;
                case "Button_Continue"://关闭暂停
                    // Time and input are restored before the combat window is shown and this one
                    // hidden.
                    Time.timeScale = 1;
                    Singleton<InputManager>.Instance.EnableJoystick = true;
                    WndCombat.Instance.Show();
                    Hide();
                    break;
                case "Button_Music":
                    // Only the music flag is flipped; the effect flag is passed through unchanged,
                    // and the sprites are then redrawn from AudioManager.
                    Singleton<GameDataManager>.Instance.SetAudioControl(!Singleton<AudioManager>.Instance.MuteOfMusic, Singleton<AudioManager>.Instance.MuteOfAudioEffect);
                    SetAudioInfo();
                    break;
                case "Button_AudioEffect":
                    // Same as Button_Music, but the effect flag is flipped and the music flag
                    // passed through.
                    Singleton<GameDataManager>.Instance.SetAudioControl(Singleton<AudioManager>.Instance.MuteOfMusic, !Singleton<AudioManager>.Instance.MuteOfAudioEffect);
                    SetAudioInfo();
                    break;
                case "Button_Present":
                    // Flips manual skill release and aiming; SetPresentInfo then redraws its
                    // sprite pair.
                    Singleton<GameDataManager>.Instance.IsManualReleaseSkillAndAim = !Singleton<GameDataManager>.Instance.IsManualReleaseSkillAndAim;
                    SetPresentInfo();
                    break;
                default:
                    break;
            }
        }
        private void QuitGame()
        {
            // Time is restored first, because the pause set it to 0. The gold credited next is
            // parsed from the combat window's gold label, so that text must be a plain unsigned
            // number or Convert.ToUInt32 throws.
            Time.timeScale = 1;
            //增加金币
            Singleton<GameDataManager>.Instance.AddGold(Convert.ToUInt32(WndCombat.Instance.LabelDropGold.text));
            //更新用户经验
            if (Singleton<GameDataManager>.Instance.Player.CurrentLevel < Singleton<GameDataManager>.Instance.Player.MaxLevel)
            {
                // Experience gained is 1% of the score, truncated: 1250 points add 12. A player
                // already at max level gets none.
                Singleton<GameDataManager>.Instance.PlayerExp += (uint)(Singleton<LevelManager>.Instance.CurIntegral*0.01f);
                // The player entity is rebuilt from the new total experience.
                Singleton<GameDataManager>.Instance.Player = new PlayerDataEntity("normal", Singleton<GameDataManager>.Instance.PlayerExp);
            }
            // Progress is saved before leaving for the main city.
            Singleton<GameDataManager>.Instance.SaveAccountData();
            Singleton<MsgManager>.Instance.SendMessage(new Message("CMD_ENTERMAINCITY"));
            // Records the mission for the current level ID as ended, with the reason "quit".
            DataStatisticOperator.EndMission(BeldeVia.Data.Global.LevelID.ToString(), true, "quit");
            Close();
        }
        protected override bool OnClose()
        {
            // Drops references to the looked-up controls; the next OnOpen fetches them again.
            mLabel_TimeS = null;
            mLabel_TimeM = null;
            mLabel_Score = null;
            mLabel_Gold = null;

            mSprite_Item0_Icon = null;
            mSprite_Item1_Icon = null;
            mSprite_Item2_Icon = null;
            mSprite_Item3_Icon = null;

            mSprite_Quality0_Icon = null;
            mSprite_Quality1_Icon = null;
            mSprite_Quality2_Icon = null;
            mSprite_Quality3_Icon = null;

            mLabel_Item0_Name = null;
            mLabel_Item1_Name = null;
            mLabel_Item2_Name = null;
            mLabel_Item3_Name = null;

            mSprite_Music_Open = null;
            mSprite_Music_Close = null;
            mSprite_MusicEffect_Open = null;
            mSprite_MusicEffect_Close = null;
            return true;
        }
        #endregion

        #region 数据处理
        private void SetInfo()
        {
            // Playing time is split into minute and second labels, both colored white with the
            // NGUI color tag [ffffff].
            UIHelper.SetUITime(mLabel_TimeM, mLabel_TimeS, Helper.FormatTime(Singleton<LevelManager>.Instance.CurPlayingTime), "[ffffff]", "[ffffff]");
            mLabel_Score.text = Singleton<LevelManager>.Instance.CurIntegral.ToString();
            // Gold is copied as text from the combat window's label.
            mLabel_Gold.text = WndCombat.Instance.LabelDropGold.text;
            SetAudioInfo();
            SetPresentInfo();
        }
        private void SetPresentInfo()
        {
            // When manual release is off the Open sprite shows, and when it is on the Close sprite
            // shows; exactly one of the pair is active.
            if (Singleton<GameDataManager>.Instance.IsManualReleaseSkillAndAim == false)
            {
                mSprite_Present_Open.gameObject.SetActive(true);
                mSprite_Present_Close.gameObject.SetActive(false);
            }
            else
            {
                mSprite_Present_Close.gameObject.SetActive(true);
                mSprite_Present_Open.gameObject.SetActive(false);
            }
        }
        private void SetAudioInfo()
        {
            // Each pair shows its Close sprite while muted and its Open sprite otherwise.
            if (Singleton<AudioManager>.Instance.MuteOfMusic)
            {
                mSprite_Music_Close.gameObject.SetActive(true);
                mSprite_Music_Open.gameObject.SetActive(false);
            }
            else
            {
                mSprite_Music_Open.gameObject.SetActive(true);
                mSprite_Music_Close.gameObject.SetActive(false);
            }
            if (Singleton<AudioManager>.Instance.MuteOfAudioEffect)
            {
                mSprite_MusicEffect_Close.gameObject.SetActive(true);
                mSprite_MusicEffect_Open.gameObject.SetActive(false);
            }
            else
            {
                mSprite_MusicEffect_Open.gameObject.SetActive(true);
                mSprite_MusicEffect_Close.gameObject.SetActive(false);
            }
        }
        #endregion
    }
}
