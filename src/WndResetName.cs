/*
 * Lets the player pick a display name. Opening the window fills the name field with a random
 * two-part name, and the player can reroll it, type over it, or close without change. Confirming
 * reads the field's label text and rejects it if it is empty, equals a fixed literal, or contains
 * any DIRTYWORDS entry. Otherwise it stores the text as the player name, passes it to
 * DataStatisticOperator.SetAccount and closes. A rejection shows the prompt widget, and Button_Ok
 * hides it again while clearing the field.
 */
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class WndResetName : Window<WndResetName>
    {
        private UIWidget mWidgetLogin;
        private UIInput mInputID;
        private UIWidget mWidgetPrompt;

        public override string PrefabName
        {
            get { return "WndResetName"; }
        }
        /// <summary>
        /// The three lookups must come before RandomName, because RandomName writes into the input
        /// label and hides the prompt.
        /// </summary>
        protected override bool OnOpen()
        {
            mWidgetLogin = UWidget("Widget_Login");
            mInputID = Input("Input_ID");
            mWidgetPrompt = UWidget("Widget_Prompt");

            RandomName();
            mWidgetPrompt.gameObject.SetActive(false);
            return true;
        }
        protected override void OnClicked(GameObject go)
        {
            //播放音效
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);

            switch (go.name)
            {
                case "Button_ResetName":
                    {
                        string name = mInputID.label.text;
                        if (string.IsNullOrEmpty(name) || name == "输入名字")
                        {
                            return;
                        }
                        // flag stays true only when no table entry matches. The scan looks up keys
                        // as the strings "1" to Count, so the table must be keyed by consecutive
                        // numbers from 1. The first word found as an ordinal, case-sensitive
                        // substring shows the prompt and ends the scan.
                        bool flag = true;
                        //敏感词
                        for (int i = 1; i <= DataContainer<string, DIRTYWORDS>.Instance.Items.Count; ++i)
                        {
                            DIRTYWORDS data = DataContainer<string, DIRTYWORDS>.Instance[i.ToString()];
                            if (name.Contains(data.Text))
                            {
                                mWidgetPrompt.gameObject.SetActive(true);
                                flag = false;
                                break;
                            }
                        }

                        if (flag)
                        {
                            Singleton<GameDataManager>.Instance.PlayerName = name;
                            //数据统计->匿名登录
                            DataStatisticOperator.SetAccount(Singleton<GameDataManager>.Instance.PlayerName);
                            Close();
                        }
                    }
                    break;
                case "Button_Close":
                    {
                        Close();
                    }
                    break;
                case "Button_Ok":
                    {
                        mInputID.label.text = string.Empty;
                        mWidgetPrompt.gameObject.SetActive(false);
                    }
                    break;
                case "Button_Randname":
                    {
                        RandomName();
                    }
                    break;
            }
        }

        /// <summary>
        /// Random.Range with int arguments excludes its upper bound, so both picks fall in
        /// 1..Count; with 50 entries each index is 1 to 50. The picks are independent and can land
        /// on the same entry, whose NameEN then appears twice. The prompt is hidden because the new
        /// name replaces any rejected one.
        /// </summary>
        private void RandomName()
        {
            int idxFront = Random.Range(1, DataContainer<string, ResWordLibrary>.Instance.Items.Count + 1);
            int idxBack = Random.Range(1, DataContainer<string, ResWordLibrary>.Instance.Items.Count + 1);

            ResWordLibrary front = DataContainer<string, ResWordLibrary>.Instance[idxFront.ToString()];
            ResWordLibrary back = DataContainer<string, ResWordLibrary>.Instance[idxBack.ToString()];

            mInputID.label.text = front.NameEN + back.NameEN;
            mWidgetPrompt.gameObject.SetActive(false);
        }
    }
}
