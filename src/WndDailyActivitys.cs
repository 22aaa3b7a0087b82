/*
 * Daily activities window whose only handled button, Button_Close, shows the main window again and
 * then closes this one.
 */
using UnityEngine;

namespace BeldeVia
{
    public class WndDailyActivitys : Window<WndDailyActivitys>
    {
        #region 构造函数

        public WndDailyActivitys()
        {
            
        }
        #endregion

        #region 实现自身需要实现的接口/抽象接口 Window<WndDailyActivitys>

        /// <summary>
        /// 得到该面板的名称
        /// </summary>
        public override string PrefabName
        {
            get { return "WndDailyActivitys"; }
        }
        #endregion
        
        protected override bool OnHide()
        {
            return base.OnHide();
        }
	    #region 点击回调协议函数  
        protected override void OnClicked(GameObject go)
        {
            string strbtn = go.name;
	   		switch (strbtn)
            {
            case "Button_Close":    //关闭
                ClickClose();
                break;
            default:
                break;
            }
        }

        /// <summary>
        /// 点击关闭按钮后，关闭界面
        /// </summary>
        private void ClickClose()
        {
        	// The main window is shown before Close, so it is already back on screen when this
        	// window is torn down.
        	WndMain.Instance.Show();
            Close();
        }
        #endregion
    }
}
