/*
 * Drives the login window: when opened it plays the login music, looks up its widgets by name and
 * fills the name input with a random two-word name. Every click goes through one switch on the
 * clicked object's name. The login button resets the session counters and, for a real name, stores
 * it, registers it with statistics and ends the tutorial step. The begin sprite and SetWndLogin
 * both send the EnterMainCity message. SetWndLogin and RandomName use the fields set in OnOpen, so
 * the window must be open before they are called.
 */
using UnityEngine;
using System;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public sealed class WndLogin : Window<WndLogin>
    {
        /// <summary>
        /// 开始按扭.
        /// </summary>
        private UISprite mSpriteBegin;

        /// <summary>
        /// 登录部分Widget.
        /// </summary>
        private UIWidget mWidgetLogin;

        /// <summary>
        /// 输入ID控件.
        /// </summary>
        private UIInput mInputID;

        /// <summary>
        /// 选择名字标签提示部分.
        /// </summary>
        private UIWidget mWidgetPrompt;

        /// <summary>
        /// 恭喜您取得的名字.
        /// </summary>
        private UISprite mSpritePrompt;

        /// <summary>
        /// 构造函数.
        /// </summary>
        public WndLogin()
        {
           
        }

        /// <summary>
        /// 得到prefab的名字.
        /// </summary>
        /// <value>The name of the prefab.</value>
        public override string PrefabName
        {
            get
            {
                return "WndLogin";
            }
        }

        /// <summary>
        /// 打开窗口.
        /// </summary>
        protected override bool OnOpen()
        {
            //播放背景音乐
            Singleton<AudioManager>.Instance.Play("Audio_Login_BGM", AudioType.kUISound);

            // These lookups must come before RandomName below, which writes to mInputID and hides
            // mWidgetPrompt.
            this.mSpriteBegin = this.Sprite("Sprite_Begin");

            this.mWidgetLogin = this.UWidget("Widget_Login");

            this.mInputID = this.Input("Input_ID");

            this.mWidgetPrompt = this.UWidget("Widget_Prompt");

            this.mSpritePrompt = this.Sprite("Sprite_Prompt");

            RandomName();

            this.mWidgetPrompt.gameObject.SetActive(false);

            return true;
        }

        /// <summary>
        /// 点击按扭回调函数.
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            Singleton<AudioManager>.Instance.Play("Audio_MainCity_Button", AudioType.kUISound);

            // The click sound above plays for every click, even when no case matches the name.
            switch (go.name)
            {
                    //登录按扭.
                case "Button_Login":

                    // These four counters are cleared on every login click before the name is
                    // checked, so an empty or placeholder name still resets them.
                    Singleton<GameDataManager>.Instance.KilledMonsterNum = 0;

                    Singleton<GameDataManager>.Instance.KilledBossNum = 0;

                    Singleton<GameDataManager>.Instance.DeadTimes = 0;

                    Singleton<GameDataManager>.Instance.MaxHurtValue = 0;

                    string str = this.mInputID.label.text;
                    //防止json解析异常
                    str = str.Replace('\"', ' ');

                    // An empty string and the placeholder text of the empty input are both
                    // rejected; in that case only the counter reset above takes effect.
                    if (!(string.IsNullOrEmpty(str) || str == "输入名字"))
                    {
                        bool value = true;
                        //有可能名字已经在服务器上存在,这里没有检查.
                        if (value)
                        {
                            // The name must be stored before SetAccount, which reads it back from
                            // GameDataManager.
                            Singleton<GameDataManager>.Instance.PlayerName = str;
                            DataStatisticOperator.SetAccount(Singleton<GameDataManager>.Instance.PlayerName);

                            //保存新手引导步骤完成
                            Singleton<TeachManeger>.Instance.SendStepEndMsg();

                            //统计引导结束数据
                            DataStatisticOperator.OnTutorialNew("0","5");
                        }
                    }

                   
                break;

                    //开始按扭.
                case "Sprite_Begin":
                    Message msg = new Message("EnterMainCity");
                    Singleton<MsgManager>.Instance.SendMessage(msg);
                break;

                    //输入用户名部分确定键.
                case "Button_Ok":
                    // Clearing the text leaves the input empty, so a later login click with it
                    // skips the name branch.
                    this.mInputID.label.text =  string.Empty ;

                    this.mWidgetPrompt.gameObject.SetActive(false);

                break;

                    //随机名字.
                case "Button_Randname":
                    RandomName();
                break;
            }
        }

        /// <summary>
        /// 输入回调函数.
        /// </summary>
        /// <param name="input">Input.</param>
        protected override void OnInputChanged(UIInput input)
        {
            this.mSpritePrompt.gameObject.SetActive(false);

        }

        /// <summary>
        /// Random the name.
        /// </summary>
        private void RandomName()
        {
            // The int overload of Random.Range excludes its upper bound, so with 50 word entries
            // each ID falls in 1..50 and is used as the key "1" to "50"; the two draws can be
            // equal.
            int FirstID = UnityEngine.Random.Range(1, DataContainer<string, ResWordLibrary>.Instance.Items.Count + 1);
            int SecondID = UnityEngine.Random.Range(1, DataContainer<string, ResWordLibrary>.Instance.Items.Count + 1);

            ResWordLibrary firstResWordLibrary = DataContainer<string, ResWordLibrary>.Instance[FirstID.ToString()];
            ResWordLibrary secondResWordLibrary = DataContainer<string, ResWordLibrary>.Instance[SecondID.ToString()];

            // The two English words are joined with no separator.
            this.mInputID.label.text = firstResWordLibrary.NameEN + secondResWordLibrary.NameEN;

            this.mWidgetPrompt.gameObject.SetActive(false);
        }

        /// <summary>
        /// 设置WndLogin.
        /// </summary>
        public void SetWndLogin(bool isTeach)
        {
            // Outside the tutorial the begin sprite and login widget are hidden and the player
            // goes straight to the main city under the stored name; in the tutorial only the login
            // widget is shown.
            if (!isTeach)
            {
                this.mSpriteBegin.gameObject.SetActive(false);

                this.mWidgetLogin.gameObject.SetActive(false);

                DataStatisticOperator.SetAccount(Singleton<GameDataManager>.Instance.PlayerName);

                Message msg = new Message("EnterMainCity");
                Singleton<MsgManager>.Instance.SendMessage(msg);
            }
            else
            {
                this.mSpriteBegin.gameObject.SetActive(false);

                this.mWidgetLogin.gameObject.SetActive(true);
            }
        }
    }
}
