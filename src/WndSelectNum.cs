/*
 * Number picker dialog. After opening it, the caller runs InitPanel to set the labels, a callback
 * and a min/max range. The add, subtract and max buttons and typed input all go through
 * UpdateResultVal, which clamps resultVal to the range and writes it back to the input field. The
 * action button passes resultVal to the callback and hides the window. The input change handler is
 * attached in OnOpen and detached in OnClose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class WndSelectNum : Window<WndSelectNum>
    {
        private Action<int> onActionBtnClick;

        private UILabel mLabel_title;
        private UILabel mLabel_desc;
        private UIInput mInput_num;
        private UILabel mButton_btnaction;
        private int resultVal = 0;
        private int maxVal = 99;
        private int minVal = 0;

        public override string PrefabName
        {
            get
            {
                return "WndSelectNum";
            }
        }


        protected override bool OnOpen()
        {
            mLabel_title = Label("Label_title");
            mInput_num = Input("Input_num");
            mButton_btnaction = Label("Label_btnaction");
           

            EventDelegate.Add(mInput_num.onChange, OnValueChanged);
 
            return base.OnOpen();
        }

        void OnValueChanged()
        {
            String inputStr = mInput_num.value;
            int iNum=0;
            if(int.TryParse(inputStr,out iNum))
            {
                UpdateResultVal(iNum, true);
            }
            else{
                // Text that does not parse as an int, such as an empty field, resets the value to
                // minVal.
                UpdateResultVal(minVal, true);
            }
        }

        protected override bool OnClose()
        {
             EventDelegate.Remove(mInput_num.onChange, OnValueChanged);
            return base.OnClose();
        }

        protected override bool OnShow()
        {
            return base.OnShow();
        }

        protected override bool OnHide()
        {
            return base.OnHide();
        }

        protected override void OnClicked(GameObject go)
        {
            base.OnClicked(go);
            switch (go.name)
            {
                case "Button_subtract":
                    UpdateResultVal(-1); 
                    break;
                case "Button_add":
                    UpdateResultVal(1);
                    break;
                case "Button_max":
                    UpdateResultVal(maxVal,true);
                    break;
                case "Button_action":
                    if (onActionBtnClick!=null)
                    {
                        onActionBtnClick(resultVal);
                    }
                    // The dialog hides after the callback runs, and also when no callback was set.
                    this.Hide();
                    break;
                case "Button_close":
                    this.Hide();
                    break;
                default:
                    break;
            }
        }
    
        /// <summary>
        /// Without foreUpdate, val is a step added to resultVal; with it, val replaces resultVal.
        /// Either way the result is then clamped: with min 0 and max 99, adding 1 to 99 leaves 99.
        /// </summary>
        void UpdateResultVal(int val,bool foreUpdate=false)
        {
            resultVal += val;
            if (foreUpdate)
            {
                resultVal = val;
            }
            if (minVal>resultVal)
            {
                resultVal = minVal;
            }
            // If minVal exceeds maxVal, this second check wins and the value ends at maxVal.
            if (maxVal < resultVal)
            {
                resultVal = maxVal;
            }
            mInput_num.value = resultVal.ToString();
        }


        /// <summary>
        /// Uses labels found in OnOpen, so it must run after the window opens. defaultVal goes
        /// through the same clamping as every other update.
        /// </summary>
        public void InitPanel(string panelTitle,string btnTitle,Action<int> action,int minVal=0,int maxVal=99,int defaultVal=0)
        {
            mLabel_title.text = panelTitle;
            mButton_btnaction.text = btnTitle;
            this.minVal = minVal;
            this.maxVal = maxVal;
            onActionBtnClick = action;
            UpdateResultVal(defaultVal, true);
        }
    }
}
